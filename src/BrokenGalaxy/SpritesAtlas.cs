/*
 * Resource holding the frame indices of interface graphics: shapes, resource icons and a set of
 * cursor variants, plus a 2D offset for icons. Each member is a plain stored property with no
 * checks, so frame numbers are not range-checked here and an unset entry stays at 0.
 */
using Duality;
using Duality.Drawing;

namespace BrokenGalaxy
{
    public class SpritesAtlas : Resource
    {
        /// <summary>
        /// Offset for positioning icons, as a 2D vector.
        /// </summary>
        private Vector2 _iconOffset;
        /// <summary>
        /// Frame indices of the rectangle and circle shapes, followed by the link indicator.
        /// </summary>
        private int _rectFrame;
        private int _circleFrame;
        private int _linkIndicatorFrame;
        /// <summary>
        /// Frame indices of the ship, mine, credit and technology icons.
        /// </summary>
        private int _shipIconFrame;
        private int _mineIconFrame;
        private int _creditIconFrame;
        private int _techIconFrame;
        /// <summary>
        /// Frame index of the default cursor, followed by one per cursor mode: move, send, link and
        /// unlink.
        /// </summary>
        private int _cursorFrame;
        private int _cursorMove;
        private int _cursorSend;
        private int _cursorLink;
        private int _cursorUnlink;

        public Vector2 IconOffset
        {
            get { return _iconOffset; }
            set { _iconOffset = value; }
        }
        public int RectFrame
        {
            get { return _rectFrame; }
            set { _rectFrame = value; }
        }
        public int CircleFrame
        {
            get { return _circleFrame; }
            set { _circleFrame = value; }
        }
        public int LinkIndicatorFrame
        {
            get { return _linkIndicatorFrame; }
            set { _linkIndicatorFrame = value; }
        }
        public int ShipIconFrame
        {
            get { return _shipIconFrame; }
            set { _shipIconFrame = value; }
        }
        public int MineIconFrame
        {
            get { return _mineIconFrame; }
            set { _mineIconFrame = value; }
        }
        public int CreditIconFrame
        {
            get { return _creditIconFrame; }
            set { _creditIconFrame = value; }
        }
        public int TechIconFrame
        {
            get { return _techIconFrame; }
            set { _techIconFrame = value; }
        }
        public int CursorFrame
        {
            get { return _cursorFrame; }
            set { _cursorFrame = value; }
        }
        /// <summary>
        /// Backed by _cursorMove; the cursor fields drop the Frame suffix that their properties
        /// carry.
        /// </summary>
        public int CursorMoveFrame
        {
            get { return _cursorMove; }
            set { _cursorMove = value; }
        }        
        public int CursorSendFrame
        {
            get { return _cursorSend; }
            set { _cursorSend = value; }
        }
        public int CursorLinkFrame
        {
            get { return _cursorLink; }
            set { _cursorLink = value; }
        }
        public int CursorUnlinkFrame
        {
            get { return _cursorUnlink; }
            set { _cursorUnlink = value; }
        }
    }
}
