namespace Data
{
	/// <summary>
	/// The type of one CSV column. TableItem.Parse turns a cell into the value of this type.
	/// </summary>
	public enum TableDataType
	{
		Integer,
		IntergerGroup,
		String,
		Float,
	}

	/// <summary>
	/// The declaration of one CSV column: its type and the field name that LinkData maps it to.
	/// A table's Primitives share their index with each line's Items.
	/// </summary>
	public class TablePrimitive
	{
		public TableDataType Type;
		public string Name;

		public TablePrimitive(TableDataType type, string name)
		{
			Type = type;
			Name = name;
		}
	}
}
