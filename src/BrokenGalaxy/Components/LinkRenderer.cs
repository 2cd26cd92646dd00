/*
 * Draws a link between two star systems as a two-quad strip over the object's Rect, colored by the
 * owner at each end. The Rect is scaled and rotated by the object's transform and offset by its
 * preprocessed position, then split at its vertical midline into a From half and a To half. With a
 * link assigned, each outer edge takes its end owner's alpha color and the midline fades to their
 * average with zero alpha. Without a link, fixed yellow and red colors are used. It renders only
 * on devices whose mask includes Group1 and excludes ScreenOverlay.
 */
using SnowyPeak.Duality.Plugin.Frozen.Core;
using Duality;
using Duality.Components;
using Duality.Drawing;
using Duality.Resources;
using BrokenGalaxy.Entities;
using SnowyPeak.Duality.Plugin.Frozen.Procedural;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(Transform))] 
    public class LinkRenderer : Component, ICmpRenderer
    {
        /// <summary>
        /// Scratch value recomputed on every Draw from the two end colors.
        /// </summary>
        [DontSerialize]
        private ColorRgba _halfColor;
        [DontSerialize]
        private Rect _rect;
        /// <summary>
        /// Eight vertices form two quads: 0–3 are the From half and 4–7 are the To half.
        /// </summary>
        [DontSerialize]
        private VertexC1P3T2[] _vertices;
        /// <summary>
        /// Shared by all instances: alpha blending, white tint and a plain white texture, so only
        /// the vertex colors set the look.
        /// </summary>
        [DontSerializeAttribute]
        private static readonly BatchInfo BATCHINFO = new BatchInfo(DrawTechnique.Alpha, Colors.White, Texture.White);
        /// <summary>
        /// Set once through AssignLink. It stays null until that call.
        /// </summary>
        [DontSerialize]
        private Link<StarSystem> _link;

        public Rect Rect
        {
            get { return _rect; }
            set { _rect = value; }
        }

        public LinkRenderer() : base()
        {
            // Allocated once here and overwritten in place on every Draw.
            _vertices = new VertexC1P3T2[8];
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i] = new VertexC1P3T2();
            }
        }

        float ICmpRenderer.BoundRadius
        {
            // Half the diagonal of the scaled Rect, so a long link is kept while any part of it
            // can be on screen.
            get {return _rect.Size.Length / 2 * GameObj.Transform.Scale; }
        }

        bool ICmpRenderer.IsVisible(IDrawDevice device)
        {
            // Visible only when both checks pass: the device must not be a screen overlay and must
            // include Group1.
            bool flag = true;
            if ((device.VisibilityMask & VisibilityFlag.ScreenOverlay) != 0)
                flag = false;
            if ((device.VisibilityMask & VisibilityFlag.Group1) == 0)
                flag = false;
            return flag;
        }

        /// <summary>
        /// Can be set only once. A second call throws InvalidOperationException, even with the same
        /// link.
        /// </summary>
        internal void AssignLink(Link<StarSystem> inLink)
        {
            if (_link == null)
            {
                _link = inLink;
            }
            else
            {
                throw new System.InvalidOperationException("Link already assigned");
            }
        }

        void ICmpRenderer.Draw(IDrawDevice device)
        {
            var pos = GameObj.Transform.Pos;
            float z = 1.0f;
            // Adjusts the position for the device and returns the scale factor z that is used for
            // the rotation axes below.
            device.PreprocessCoords(ref pos, ref z);
            Vector2 dirX;
            Vector2 dirY;
            // dirX and dirY are the rotated, z-scaled axes applied to each vertex in the loop
            // below.
            MathF.GetTransformDotVec(GameObj.Transform.Angle, z, out dirX, out dirY);

            var r = Rect.Scaled(GameObj.Transform.Scale, GameObj.Transform.Scale);
            var tl = r.TopLeft;
            var br = r.BottomRight;

            // Corner vertices: 0 is top-left, 1 bottom-left, 6 bottom-right and 7 top-right.
            _vertices[0].Pos.X = tl.X; _vertices[0].Pos.Y = tl.Y;
            _vertices[1].Pos.X = tl.X; _vertices[1].Pos.Y = br.Y;
            _vertices[6].Pos.X = br.X; _vertices[6].Pos.Y = br.Y;
            _vertices[7].Pos.X = br.X; _vertices[7].Pos.Y = tl.Y;

            // Midpoints of the bottom and top edges. For example, tl (0,0) and br (10,4) give
            // vertex 2 = (5,4) and vertex 3 = (5,0).
            _vertices[2].Pos = (_vertices[1].Pos + _vertices[6].Pos) / 2;
            _vertices[3].Pos = (_vertices[0].Pos + _vertices[7].Pos) / 2;
            // Vertices 4 and 5 copy 3 and 2 so the second quad starts on the midline. Their color
            // and UV are set again below, so only the position matters here.
            _vertices[4] = _vertices[3];
            _vertices[5] = _vertices[2];

            for (int i = 0; i < _vertices.Length; i++)
            {
                // X and Y were just reset, but Z still holds last frame's offset, so it is zeroed
                // before rotating and translating.
                _vertices[i].Pos.Z = 0.0f;
                MathF.TransformDotVec(ref _vertices[i].Pos, ref dirX, ref dirY);
                _vertices[i].Pos += pos;
            }

            // U goes from 0 at the left edge to 0.5 at the midline to 1 at the right edge. V is 0
            // at the top and 1 at the bottom.
            _vertices[0].TexCoord.X = 0.0f; _vertices[0].TexCoord.Y = 0.0f;
            _vertices[1].TexCoord.X = 0.0f; _vertices[1].TexCoord.Y = 1.0f;
            _vertices[6].TexCoord.X = 1.0f; _vertices[6].TexCoord.Y = 1.0f;
            _vertices[7].TexCoord.X = 1.0f; _vertices[7].TexCoord.Y = 0.0f;

            _vertices[2].TexCoord.X = 0.5f; _vertices[2].TexCoord.Y = 1.0f;
            _vertices[3].TexCoord.X = 0.5f; _vertices[3].TexCoord.Y = 0.0f;
            _vertices[5].TexCoord.X = 0.5f; _vertices[5].TexCoord.Y = 1.0f;
            _vertices[4].TexCoord.X = 0.5f; _vertices[4].TexCoord.Y = 0.0f;

            if(_link != null)
            {
                // Averages the two end colors component by component in 0–255 space. Alpha is then
                // forced to 0, so the strip fades out toward the middle.
                _halfColor = ((_link.From.Owner.AlphaColor.ToVector4() + _link.To.Owner.AlphaColor.ToVector4()) / 2.0f).FromBase255Vector4();
                _halfColor.A = 0;

                _vertices[0].Color = _link.From.Owner.AlphaColor;
                _vertices[1].Color = _link.From.Owner.AlphaColor;

                _vertices[2].Color = _halfColor;
                _vertices[3].Color = _halfColor;
                _vertices[4].Color = _halfColor;
                _vertices[5].Color = _halfColor;

                _vertices[6].Color = _link.To.Owner.AlphaColor;
                _vertices[7].Color = _link.To.Owner.AlphaColor;
            }
            else
            {
                _vertices[0].Color = Colors.Yellow;
                _vertices[1].Color = Colors.Red;

                _vertices[2].Color = Colors.Yellow;
                _vertices[3].Color = Colors.Red;
                _vertices[4].Color = Colors.Red;
                _vertices[5].Color = Colors.Yellow;

                _vertices[6].Color = Colors.Red;
                _vertices[7].Color = Colors.Yellow;
            }

            // Both quads go to the device in a single call.
            device.AddVertices(BATCHINFO, VertexMode.Quads, _vertices);
        }
    }
}
