/*
 * A dictionary of header names and values that HttpService adds to outgoing requests.
 */
using System.Collections.Generic;

namespace CyviRo.HttpConnect
{
	public class Headers : Dictionary<string, string>
	{
		public Headers () : base ()
		{
		}

		public Headers (IDictionary<string, string> dictionary) : base (dictionary)
		{
		}
	}
}
