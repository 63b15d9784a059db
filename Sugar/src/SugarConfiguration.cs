/*
 * One environments.json entry: a name and its menu of pages.
 */
namespace Sugar
{
    public class SugarConfiguration
    {
        public string Name { get; set; }
        public MenuOption[] Menu { get; set; }
    }
}
