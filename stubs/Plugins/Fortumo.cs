// Stand-in for the Fortumo mobile payments plug-in (namespace mp): nothing is billed, no prices are fetched and no payment message arrives.
using System;
using System.Collections.Generic;

namespace mp {
	public enum MessageStatus {
		Pending,
		Billed,
		Failed,
		UseAlternativeMethod
	}

	public class PaymentRequest {
		public string serviceId;
		public string appSecret;
		public string productName;
		public bool consumable;
	}

	public class PaymentResponse {
		public string productName;
		public MessageStatus billingStatus;
	}

	public static class MpUtils {
		static readonly Queue<long> messages = new Queue<long>();
		static long lastId;
		static readonly Dictionary<long, PaymentResponse> responses = new Dictionary<long, PaymentResponse>();

		public static void EnablePaymentBroadcast(string permission) {
		}

		public static MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName) {
			return MessageStatus.Pending;
		}

		public static void FetchPaymentData(string serviceId, string appSecret) {
		}

		/// <summary>No price data was fetched.</summary>
		public static string[] GetFetchedPriceData(string serviceId, string appSecret) {
			return null;
		}

		/// <summary>The store answers unpaid: no payment message follows.</summary>
		public static void MakePayment(PaymentRequest request) {
			UnityEngine.Debug.Log("Fortumo: payment for " + request.productName + " requested, left unpaid");
		}

		/// <summary>The id of the next payment message, or 0 when there is none.</summary>
		public static long PullBroadcastMessageId() {
			return messages.Count == 0 ? 0 : messages.Dequeue();
		}

		public static void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback) {
			PaymentResponse response;
			responses.TryGetValue(messageId, out response);
			responses.Remove(messageId);
			callback(response);
		}

		/// <summary>For tests only: nothing in the stand-in calls it. Queues a billed payment message for the product.</summary>
		public static void RaiseBilled(string productName) {
			long id = ++lastId;
			responses[id] = new PaymentResponse { productName = productName, billingStatus = MessageStatus.Billed };
			messages.Enqueue(id);
		}
	}
}
