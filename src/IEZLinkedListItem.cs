/// <summary>
/// Defines the items which should be stored within a LinkedList. 
/// </summary>
public interface IEZLinkedListItem<T>
{
	/// <summary>
	/// Links live on the item itself, so an item belongs to one list at a time.
	/// </summary>
	T prev { get; set; }
	
	T next { get; set; }
}
