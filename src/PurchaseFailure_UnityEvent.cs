/*
 * Serializable two-string UnityEvent; IAPManager passes a product id and failure text.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class PurchaseFailure_UnityEvent : UnityEvent<string, string>
{
	public PurchaseFailure_UnityEvent()
	{
	}
}
