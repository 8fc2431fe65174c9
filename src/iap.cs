/*
 * Subscribe sets the buy-delay flag, then reports a null Store transaction id to Terms as failure
 * and any other id as success.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class iap : MonoBehaviour
{
	public terms Terms;

	// the buy page's Subscribe button
	public void Subscribe()
	{
		globals.bBuyDelay = true;

		String sTrxId = Store.Purchase();
		if(null == sTrxId)
		{
			Terms.PurchaseFailed();
		}
		else
		{
			Terms.PurchaseSucceed(sTrxId);
		}
	}
}
