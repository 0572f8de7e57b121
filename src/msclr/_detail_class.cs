namespace msclr {
	internal struct _detail_class
	{
		/// <summary>
		/// Only null versus non-null matters; any non-null string serves as true.
		/// </summary>
		public static string _safe_true = dummy_struct.dummy_string;
		public static string _safe_false = null;

		// _safe_true is a non-null pointer and _safe_false a null pointer...
		// ...the specific non-null and null pointer don't matter

		public struct dummy_struct {
			public static readonly string dummy_string = "";
		};
	};
}
