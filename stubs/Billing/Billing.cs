// Stand-in for the app store's billing (in-app purchases), a service that is not rebuilt: every
// purchase answers "not paid" and prints what the user would see. Only a test's own call
// (PayNext, visible to the tests alone) makes the next purchase answer paid.
using System;

public static class Billing
{
    /// <summary>The store's answer to a purchase: paid with the order's id and status, or not paid.</summary>
    public class Answer
    {
        public bool paid;
        public string orderId = string.Empty, status = string.Empty;
    }

    static Answer next;

    internal static void PayNext(string orderId, string status) { next = new Answer { paid = true, orderId = orderId, status = status }; }

    public static void Purchase(string productId, Action<Answer> onAnswer)
    {
        Answer answer = next ?? new Answer();
        next = null;
        Console.WriteLine("[billing] " + productId + ": " + (answer.paid ? "paid, order " + answer.orderId + " " + answer.status : "not paid"));
        onAnswer(answer);
    }
}
