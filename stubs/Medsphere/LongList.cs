// STAND-IN: the Medsphere.LongList library (items of a long, paged pick list and the direction
// a page is asked for): the called members only.
namespace Medsphere.LongList
{
    public enum Direction
    {
        Forward,
        Backward
    }

    public interface IItem
    {
        string Id { get; }
        string Text { get; }
    }

    public class Item : IItem
    {
        public string Id { get; private set; }
        public string Text { get; private set; }

        public Item(string id, string text)
        {
            Id = id;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
