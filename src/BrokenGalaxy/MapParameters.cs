namespace BrokenGalaxy
{
    /// <summary>
    /// Map size presets. Width and Height are in cells, Systems is the star count, and AIPlayers is
    /// the number of computer opponents.
    /// </summary>
    public class MapParameters
    {
        /// <summary>
        /// Shared instances; changing a property here changes the preset for every later use.
        /// </summary>
        public static readonly MapParameters SMALL = new MapParameters() { AIPlayers = 1, Height = 10, Width = 10, Systems = 15 };
        public static readonly MapParameters MEDIUM = new MapParameters() { AIPlayers = 2, Height = 20, Width = 20, Systems = 30 };
        public static readonly MapParameters LARGE = new MapParameters() { AIPlayers = 4, Height = 30, Width = 30, Systems = 80 };
        /// <summary>
        /// The new-game settings start from the small preset's values in an instance of their own.
        /// </summary>
        public static readonly MapParameters DEFAULT = new MapParameters() { AIPlayers = 1, Height = 10, Width = 10, Systems = 15 };

        /// <summary>
        /// Sides stay within 10 to 30 cells, and systems follow the size at the density of the
        /// small preset, 15 per 100 cells, a density that site selection can always fill.
        /// </summary>
        const int MIN_SIDE = 10;
        const int MAX_SIDE = 30;
        const int SYSTEMS_PER_100_CELLS = 15;

        int aiPlayers;
        public int AIPlayers
        {
            get { return aiPlayers; }
            set { aiPlayers = value; }
        }
        int height;
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        int systems;
        public int Systems
        {
            get { return systems; }
            set { systems = value; }
        }
        int width;
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        public void ChangeAI(int inStep)
        {
            AIPlayers = System.Math.Clamp(AIPlayers + inStep, 1, Constants.AI_COLORS.Length);
        }

        public void ChangeWidth(int inStep)
        {
            Width = System.Math.Clamp(Width + inStep, MIN_SIDE, MAX_SIDE);
            Systems = Width * Height * SYSTEMS_PER_100_CELLS / 100;
        }

        public void ChangeHeight(int inStep)
        {
            Height = System.Math.Clamp(Height + inStep, MIN_SIDE, MAX_SIDE);
            Systems = Width * Height * SYSTEMS_PER_100_CELLS / 100;
        }
    }
}
