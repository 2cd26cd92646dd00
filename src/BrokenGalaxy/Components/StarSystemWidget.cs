/*
 * Panel that draws one star system as sprite-atlas quads in a single batch: a star, a
 * link-direction indicator, and the planets and asteroid belts around it. AssignSystem binds the
 * system once and builds its drawing elements, and activation creates the batch from the sprites
 * texture. Updates advance each element's angle unless the game is paused. Drawing places the
 * star, link and element vertices in order in one array, relative to the Normal point and spanning
 * to the Alt point. Setting LinkedTo aims the indicator at another system and colors it with that
 * system's owner.
 */
using System;
using System.Collections.Generic;
using Duality;
using Duality.Components;
using Duality.Drawing;
using Duality.Editor;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;
using SnowyPeak.Duality.Plugin.Frozen.UI;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using BrokenGalaxy.Entities;
using BrokenGalaxy.Gameplay;
using BrokenGalaxy.Components.Drawing;
using SnowyPeak.Duality.Plugin.Frozen.Core;

namespace BrokenGalaxy.Components
{
    public class StarSystemWidget : Panel
    {
        [DontSerialize]
        private StarSystem _system;

        [EditorHintFlags(MemberFlags.ReadOnly)]
        internal StarSystem SystemRef => _system;

        /// <summary>
        /// Midpoint of the Normal and Alt scene points, recomputed on each draw.
        /// </summary>
        [DontSerialize]
        private Vector3 _center;
        /// <summary>
        /// Vector from the Normal point to the Alt point, passed to every part as its drawing
        /// extent.
        /// </summary>
        [DontSerialize]
        private Vector3 _extent;
        /// <summary>
        /// Sized to the combined vertex count of all parts. It is reallocated only when that total
        /// changes.
        /// </summary>
        [DontSerialize]
        private VertexC1P3T2[] _systemVertices;
        [DontSerialize]
        private Star _star;
        [DontSerialize]
        private Link _link;
        [DontSerialize]
        private List<DrawingElement> _elements;
        [DontSerialize]
        private BatchInfo _bi;

        [DontSerialize]
        private StarSystem _linkedTo;
        [EditorHintFlags(MemberFlags.ReadOnly)]
        internal StarSystem LinkedTo
        {
            set
            {
                _linkedTo = value;
                // Unit direction in map space from this system to the target; null gives zero.
                // AssignSystem must be called first, because this reads _system and _link.
                _link.TargetDirection = _linkedTo != null ? (GameMap.PositionToMap(_linkedTo.Position) - GameMap.PositionToMap(_system.Position)).Normalized : Vector2.Zero;
            }
        }

        private ContentRef<Texture> spritesTexture;
        public ContentRef<Texture> SpritesTexture
        {
            get => spritesTexture;
            set => spritesTexture = value;
        }

        private ContentRef<SpritesAtlas> textureAtlas;
        public ContentRef<SpritesAtlas> TextureAtlas
        {
            get => textureAtlas;
            set => textureAtlas = value;
        }

        /// <summary>
        /// Atlas frames converted to normalized 0–1 texture coordinates, resolved on the first
        /// draw.
        /// </summary>
        [DontSerialize]
        private Rect circleUV;
        [DontSerialize]
        private Rect linkUV;
        [DontSerialize]
        private Rect rectUV;

        public StarSystemWidget() : base()
        {
            // Hit testing uses the polygon from GetCustomAreaOnScreen instead of the rectangle.
            ActiveArea = ActiveArea.Custom;
        }

        /// <summary>
        /// Can be called only once. It binds the system and builds its elements; a second call
        /// throws InvalidOperationException.
        /// </summary>
        internal void AssignSystem(StarSystem inSystem)
        {
            if (_system == null)
            {
                _system = inSystem;

                BuildSystem();
            }
            else
            {
                throw new InvalidOperationException("StarSystem already assigned");
            }
        }

        protected override void OnInit(Component.InitContext inContext)
        {
            if (inContext == InitContext.Activate)
            {
                // SpritesTexture must be loadable at activation. The batch is tinted white, so
                // vertex colors alone set each quad's color.
                _bi = new BatchInfo(DrawTechnique.Alpha, ColorRgba.White, SpritesTexture.Res);
            }
        }

        public override Polygon GetCustomAreaOnScreen(Camera inCamera)
        {
            // The hit area is a 12-sided polygon centered on the screen position. Its radius is
            // half the widget height times the camera scale at the widget's depth.
            float screenScale = inCamera.GetScaleAtZ(GameObj.Transform.Pos.Z);
            Vector2 screenPos = inCamera.GetScreenCoord(GameObj.Transform.Pos).Xy;
            return new Polygon(screenPos, Rect.H * screenScale / 2.0f, 0, 12);
        }

        protected override void OnUpdate(float inSecondsPast)
        {
            // Angles stay frozen while paused or before a system is assigned. At any speed other
            // than Normal, time advances twice as fast.
            if(_system != null && GameData.Instance.GameSpeed != GameSpeed.Pause)
            {
                foreach (DrawingElement element in _elements)
                {
                    element.UpdateAngle(GameData.Instance.GameSpeed == GameSpeed.Normal ? inSecondsPast : inSecondsPast * 2.0f);
                }
            }
        }

        protected override void DrawVertices(IDrawDevice inDevice)
        {
            // A default circleUV means the lookup has not run yet; all three frames are resolved
            // together.
            if(circleUV == default)
            {
                var pm = SpritesTexture.Res.BasePixmap.Res;
                pm.LookupAtlas(TextureAtlas.Res.CircleFrame, out circleUV);
                pm.LookupAtlas(TextureAtlas.Res.LinkIndicatorFrame, out linkUV);
                pm.LookupAtlas(TextureAtlas.Res.RectFrame, out rectUV);

                Vector2 v = new Vector2(pm.Width, pm.Height);

                // Converts pixel rects to UVs by dividing by the pixmap size. For example, a 64x64
                // frame at (128,0) in a 512x512 pixmap becomes (0.25, 0, 0.125, 0.125).
                circleUV = circleUV.Divide(v);
                linkUV = linkUV.Divide(v);
                rectUV = rectUV.Divide(v);
            }

            if (_system != null)
            {
                // Adds up the vertex counts of the star, the link and every element so they all
                // fit in one array.
                int verticesCount = _star.GetVerticesCount() + _link.GetVerticesCount();
                foreach (DrawingElement element in _elements)
                    verticesCount += element.GetVerticesCount();

                if (_systemVertices == null || _systemVertices.Length != verticesCount)
                {
                    _systemVertices = new VertexC1P3T2[verticesCount];
                    for (int i = 0; i < _systemVertices.Length; i++)
                        _systemVertices[i] = new VertexC1P3T2();
                }

                _center = (_points[(int)PointInfo.Normal].SceneCoords + _points[(int)PointInfo.Alt].SceneCoords) / 2.0f;
                _extent = _points[(int)PointInfo.Alt].SceneCoords - _points[(int)PointInfo.Normal].SceneCoords;

                int offset = 0;

                // Vertices are copied in order: star, then link, then elements. The offset ends at
                // verticesCount.
                foreach (VertexC1P3T2 v in _star.GetVertices(_points[(int)PointInfo.Normal].SceneCoords, _extent, circleUV, Colors.White))
                {
                    _systemVertices[offset++] = v;
                }

                // When nothing is linked, the indicator is still drawn, but transparent.
                ColorRgba color = _linkedTo != null ? _linkedTo.Owner.PlayerColor : Colors.Transparent;
                foreach (VertexC1P3T2 v in _link.GetVertices(_points[(int)PointInfo.Normal].SceneCoords, _extent, linkUV, color))
                {
                    _systemVertices[offset++] = v;
                }

                for (int i = 0; i < _elements.Count; i++)
                {
                    // Planets use the circle frame; every other element type uses the rect frame,
                    // in the system owner's color.
                    Rect uv = _elements[i] is Drawing.Planet ? circleUV : rectUV;

                    foreach (VertexC1P3T2 v in _elements[i].GetVertices(_points[(int)PointInfo.Normal].SceneCoords, _extent, uv, SystemRef.Owner.PlayerColor))
                    {
                        _systemVertices[offset++] = v;
                    }
                }

                inDevice.AddVertices(_bi, VertexMode.Quads, _systemVertices);
            }
        }

        private void BuildSystem()
        {
            // Creates a new star, link and element list. Each non-null planet slot adds either one
            // Asteroid per sector or a Trail followed by a Planet, so the trail's vertices come
            // before the planet's.
            _elements = new List<DrawingElement>();
            _star = new Star();
            _link = new Link();

            for (int counter = 0; counter < _system.Planets.Length; counter++)
            {
                if (_system.Planets[counter] != null)
                {
                    // Position grows linearly with the slot index, so empty slots keep their
                    // spacing. For example, slot 2 sits at FIRST_SLOT + 2·SLOT even if slots 0 and
                    // 1 are empty.
                    Vector2 position = DrawingElement.FIRST_SLOT + (DrawingElement.SLOT * counter);
                    switch (_system.Planets[counter].Class.Type.MapDrawing)
                    {
                        case MapDrawingType.Asteroids:
                            BuildAsteroids(position, _system.Planets[counter]);
                            break;

                        case MapDrawingType.Planet:
                            _elements.Add(new Trail(position, _system.Planets[counter].RevolutionSpeed, 8, _system.Planets[counter].RevolutionSpeed * 2.0f));
                            _elements.Add(new Drawing.Planet(_system.Planets[counter], position, _system.Planets[counter].RevolutionSpeed));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the belt into sectors. Each sector becomes an Asteroid with a random four-point
        /// outline and a randomly shifted start angle.
        /// </summary>
        private void BuildAsteroids(Vector2 inPosition, Entities.Planet inPlanet)
        {
            // Sector count is the size value times four. For example, a size value of 3 gives 12
            // sectors, an increment of 30° and a step of 15°.
            int sectors = (byte)inPlanet.Class.Size * 4;
            float increment = MathF.RadAngle360 / sectors;
            float step = increment / 2.0f;

            for (int index = 0; index < sectors; index++)
            {
                Vector2[] points = new Vector2[4];
                float angle = 0.0f;
                // Each corner lies at radius ORIGIN, pulled back from its nominal angle by up to
                // 45°. The next nominal angle is 90° past the pulled-back one, so the outline is
                // an uneven quadrilateral.
                for (int i = 0; i < points.Length; i++)
                {
                    float a = angle - RNG.NextFloat(MathF.RadAngle45);
                    points[i] = new Vector2(MathF.Cos(a), MathF.Sin(a)) * Asteroid.ORIGIN;
                    angle = a + MathF.RadAngle90;
                }

                // The start angle is the end of the sector, increment × (index + 1), pulled back
                // by up to step. For example, sector 0 with a 30° increment starts between 15° and
                // 30°.
                _elements.Add(new Asteroid(inPlanet, inPosition, increment * index + increment - RNG.NextFloat(step), points, inPlanet.RevolutionSpeed, Colors.SaddleBrown));
            }
        }
    }
}
