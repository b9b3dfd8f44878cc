namespace Data.House.Client
{
    /// <summary>
    /// A plane kit put in at a given size (mm); the rest comes from CPlane.
    /// </summary>
    public class CKit : CPlane
    {
        public int width;
        public int height;
        public int depth;

        public CKit() : base()
        {
        }

        /// <summary>
        /// Takes the new size; the kit's manager rebuilds from it on its next Init.
        /// </summary>
        public void Replace(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }
}
