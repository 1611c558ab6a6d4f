namespace AviUtlExedit_ConstChanger
{
	/// <summary>
	/// A fixed list of flags; an index past the list reads the default value.
	/// </summary>
	public class BoolList
	{
		bool[] List;
		bool Value;

		public bool this[int index]
		{
			get
			{
				if( index < List.Length )
					return List[index];
				return Value;
			}
		}

		public BoolList( bool[] list, bool value )
		{
			List = list;
			Value = value;
		}
	}
}
