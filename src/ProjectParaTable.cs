/*
 * Holds one display name and value pair, set by the constructor and writable later.
 */
namespace CALVOZO
{
    public class ProjectParaTable
    {
        public ProjectParaTable(string displayName,string displayValue)
        {
            DisplayName = displayName;
            DisplayValue = displayValue;
        }

        public string DisplayName { get; set; }
        public string DisplayValue { get; set; }
    }
}
