/*
 * Holds a gold name and its price as two plain strings, with no validation; both stay null until
 * set.
 */
namespace UIForm
{
	/// <summary>
	/// 类 en_goldprice(UIForm命名空间)的摘要说明
	/// </summary>
	public class en_goldprice
	{
		private string _goldname;
		/// <summary>
		/// The price is stored as text, so callers must parse it before any arithmetic.
		/// </summary>
		private string _goldprice;
		public en_goldprice()
		{
		}
		public string goldname
		{
			get
			{
				return _goldname;
			}
			set
			{
				_goldname = value;
			}
		}
		public string goldprice
		{
			get
			{
				return _goldprice;
			}
			set
			{
				_goldprice = value;
			}
		}
	}
}
