// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing), a billing service: every purchase is unpaid,
// unless a test's own call to PayNext makes the next one paid, with a new transaction id.
using System;

namespace UnityEngine.Purchasing
{
	public static class Store
	{
		static bool bPayNext = false;

		public static void PayNext()
		{
			bPayNext = true;
		}

		// the transaction id of a paid purchase, null when unpaid
		public static String Purchase()
		{
			bool bPaid = bPayNext;
			bPayNext = false;
			Debug.Log("store: " + (bPaid ? "paid" : "unpaid"));
			return(bPaid ? Guid.NewGuid().ToString("N") : null);
		}
	}
}
