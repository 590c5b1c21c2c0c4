namespace CyveVik.Tool.Wall.Library.Models
{
    /// <summary>
    /// Identifies a load case by name only; loads compare their combination through this object.
    /// </summary>
    public class LoadCombination
    {
        /// <summary>
        /// Creates a load combination identified by its name.
        /// </summary>
        /// <param name="name"></param>
        /// <exception cref="ArgumentException"></exception>
        public LoadCombination(string name)
        {
            // Null, empty and whitespace-only names are all rejected.
            if(string.IsNullOrWhiteSpace(name) )
                throw new ArgumentException(nameof(name));
            Name = name;
        }

        public string Name { get; }
    }
}
