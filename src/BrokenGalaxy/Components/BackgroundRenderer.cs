/*
 * Draws a three-layer parallax background of starfield, nebula and dark nebula as square quads
 * behind the scene. The layer materials are requested on activation under the generated-resource
 * prefix, which the plugin's resolve handler turns into generated textures. Each Draw builds the
 * starfield quad at a fixed far depth around the object's position. It shifts the quad's texture
 * coordinates by that position relative to the map limits, then derives the two other layers from
 * it with deeper Z and larger texture offsets.
 */
using Duality;
using Duality.Components;
using Duality.Drawing;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using System;
using ColorRgba = Duality.Drawing.ColorRgba;
using Rect = Duality.Rect;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(Camera))]
    public class BackgroundRenderer : Component, ICmpRenderer, ICmpInitializable
    {
        private ContentRef<Material> _darkNebula;
        /// <summary>
        /// The vertex arrays and rect are rebuilt on every Draw, so they are not saved with the
        /// component.
        /// </summary>
        [DontSerialize]
        private VertexC1P3T2[] _dnVertices;
        [DontSerialize]
        private VertexC1P3T2[] _nbVertices;
        private ContentRef<Material> _nebula;
        [DontSerialize]
        private Rect _rect;
        [DontSerialize]
        private VertexC1P3T2[] _sfVertices;
        private ContentRef<Material> _starfield;

        /// <summary>
        /// One quad of four corners per layer; positions, UVs and colors are filled in by Draw.
        /// </summary>
        public BackgroundRenderer()
        {
            _sfVertices = new VertexC1P3T2[4];
            _nbVertices = new VertexC1P3T2[4];
            _dnVertices = new VertexC1P3T2[4];
            for (var i = 0; i < _sfVertices.Length; i++)
            {
                _sfVertices[i] = new VertexC1P3T2();
                _nbVertices[i] = new VertexC1P3T2();
                _dnVertices[i] = new VertexC1P3T2();
            }
        }

        float ICmpRenderer.BoundRadius { get { return 0f; } }

        /// <summary>
        /// Materials are requested only on Activate; other init contexts leave the references
        /// untouched.
        /// </summary>
        void ICmpInitializable.OnInit(InitContext context)
        {
            if (context == InitContext.Activate)
            {
                _nebula = ContentProvider.RequestContent<Material>(Constants.GENERATED_RESOURCE + "Nebula1");
                _starfield = ContentProvider.RequestContent<Material>(Constants.GENERATED_RESOURCE + "Starfield1");
                _darkNebula = ContentProvider.RequestContent<Material>(Constants.GENERATED_RESOURCE + "Dark1");
            }
        }

        void ICmpInitializable.OnShutdown(ShutdownContext context)
        {
        }

        void ICmpRenderer.Draw(IDrawDevice device)
        {
            // Move background with camera but make it appear very far.
            // Get transform for renderer
            float modifierScale = 1f;
            var transformDot = GameObj.Transform.Pos;
            transformDot.Z = 2.0f;
            // With Z forced to 2, PreprocessCoords returns the perspective scale for that depth in
            // modifierScale.
            device.PreprocessCoords(ref transformDot, ref modifierScale);

            // Dividing by the depth scale undoes perspective shrinking, so the quad still covers
            // the view after the transform.
            var originScale = 1f / modifierScale;
            // A square whose side is the larger window dimension covers any aspect ratio. At
            // 1280x720 it is 1280x1280, centered on the origin.
            var maxWindowSize = MathF.Max(DualityApp.TargetResolution.X, DualityApp.TargetResolution.Y);
            // desired size
            _rect = Rect.Align(Alignment.Center, 0, 0, maxWindowSize, maxWindowSize);

            MathF.GetTransformDotVec(GameObj.Transform.Angle, modifierScale, out Vector2 transformDotVec, out Vector2 transformDotVecY);
            Rect scaledRect = _rect.Transformed(originScale, originScale);
            Vector2 topLeft = scaledRect.TopLeft;
            Vector2 bottomRight = scaledRect.BottomRight;

            // Corners go top-left, bottom-left, bottom-right, top-right, with UVs spanning the
            // full texture from 0 to 1.
            _sfVertices[0].Pos.X = topLeft.X;
            _sfVertices[0].Pos.Y = topLeft.Y;
            _sfVertices[0].TexCoord = Vector2.Zero;

            _sfVertices[1].Pos.X = topLeft.X;
            _sfVertices[1].Pos.Y = bottomRight.Y;
            _sfVertices[1].TexCoord = Vector2.UnitY;

            _sfVertices[2].Pos.X = bottomRight.X;
            _sfVertices[2].Pos.Y = bottomRight.Y;
            _sfVertices[2].TexCoord = Vector2.One;

            _sfVertices[3].Pos.X = bottomRight.X;
            _sfVertices[3].Pos.Y = topLeft.Y;
            _sfVertices[3].TexCoord = Vector2.UnitX;

            // Move texture with camera
            var ratio = GameObj.Transform.Pos.Xy / GameData.Instance.MapLimits;
            // Z is zeroed before rotating and scaling by the object's angle, then the offset adds
            // the far position and depth of 2. The map ratio pans the texture: position (500,250)
            // over limits (1000,1000) adds (0.5,0.25).
            for (var i = 0; i < _sfVertices.Length; i++)
            {
                _sfVertices[i].Pos.Z = 0.0f;
                MathF.TransformDotVec(ref _sfVertices[i].Pos, ref transformDotVec, ref transformDotVecY);
                _sfVertices[i].Pos += transformDot;
                _sfVertices[i].TexCoord += ratio;
            }

            // Per-corner colors tint the starfield with a blue gradient.
            _sfVertices[0].Color = Colors.White;
            _sfVertices[1].Color = Colors.DarkBlue;
            _sfVertices[2].Color = Colors.White;
            _sfVertices[3].Color = Colors.DarkSlateBlue;

            device.AddVertices(_starfield, VertexMode.Quads, _sfVertices);
            // Farther, so ratio is different
            ratio *= 1.5f;
            // The nebula starts from the finished starfield corners, 0.1 deeper, and adds 1.5
            // times the ratio on top. The total shift is 2.5 times the ratio, so (0.5,0.25)
            // becomes (1.25,0.625).
            for (var i = 0; i < _sfVertices.Length; i++)
            {
                _nbVertices[i] = _sfVertices[i];
                _nbVertices[i].Pos.Z -= 0.1f;
                _nbVertices[i].TexCoord += ratio;
            }

            _nbVertices[0].Color = Colors.CornflowerBlue;
            _nbVertices[1].Color = Colors.White;
            _nbVertices[2].Color = Colors.Salmon;
            _nbVertices[3].Color = Colors.White;

            device.AddVertices(_nebula, VertexMode.Quads, _nbVertices);

            // The dark layer adds 2.25 times the ratio to the starfield UVs, a total of 3.25
            // times, so (0.5,0.25) becomes (1.625,0.8125).
            ratio *= 1.5f;
            for (var i = 0; i < _sfVertices.Length; i++)
            {
                _dnVertices[i] = _sfVertices[i];
                _dnVertices[i].Pos.Z -= 0.2f;
                _dnVertices[i].TexCoord += ratio;
            }

            // The dark nebula is drawn untinted.
            _dnVertices[0].Color = Colors.White;
            _dnVertices[1].Color = Colors.White;
            _dnVertices[2].Color = Colors.White;
            _dnVertices[3].Color = Colors.White;
            device.AddVertices(_darkNebula, VertexMode.Quads, _dnVertices);
        }

        /// <summary>
        /// Draws only in passes that include Group1 and are not screen overlays.
        /// </summary>
        bool ICmpRenderer.IsVisible(IDrawDevice device)
        {
            bool visible = true;
            if ((device.VisibilityMask & VisibilityFlag.ScreenOverlay) != 0)
            {
                visible = false;
            }
            if ((device.VisibilityMask & VisibilityFlag.Group1) == 0)
            {
                visible = false;
            }
            return visible;
        }
    }
}
