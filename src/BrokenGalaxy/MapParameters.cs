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
    }
}
