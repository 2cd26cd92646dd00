/*
 * Base for anything that holds ships: it stores a ship count and an owner, and it calls
 * OnOwnerChange when an existing owner is replaced by a different one, before the new owner is
 * stored.
 */
namespace BrokenGalaxy.Entities
{
    abstract class ShipsContainer
    {
        #region Attributes & Properties

        private Player _owner;
        int ships;

        public Player Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                // Uses Player's name-based ==, so assigning a player with the same name does
                // nothing, and the first assignment from null skips the hook.
                if (_owner != value)
                {
                    if (_owner != null)
                    {
                        OnOwnerChange();
                    }

                    _owner = value;
                }
            }
        }

        public int Ships
        {
            get { return ships; }
            set { ships = value; }
        }

        #endregion

        protected virtual void OnOwnerChange()
        {

        }
    }
}
