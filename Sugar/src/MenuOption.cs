/*
 * A menu entry: a title and a page URL, both settable by JSON deserialisation.
 */
namespace Sugar
{
    public class MenuOption
    {
        public string Title { get; set; }
        public string Url { get; set; }
    }
}
