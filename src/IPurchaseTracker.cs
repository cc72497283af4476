/*
 * Contract for tracking an order or a purchase receipt; results go either to a named callback
 * object, "AdjustPurchase" by default, or to an Action that takes VerificationInfo.
 */
using System;
using com.adjust.sdk.purchase;

public interface IPurchaseTracker
{
	void TrackOrder(fk order);

	void TrackPurchase(string receipt, string transactionId, string productId, string callbackObjectName = "AdjustPurchase");

	void TrackPurchaseWithCallback(string receipt, string transactionId, string productId, Action<VerificationInfo> callback);
}
