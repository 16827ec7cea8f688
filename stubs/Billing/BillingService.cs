// Stand-in for the payment service, a plain stand-in: it always answers unpaid unless a test's own call sets the answer.
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

public static class BillingService
{
    static bool answer;

    public static bool Pay(string productName)
    {
        Debug.Log("BillingService.Pay(" + productName + ") -> " + (answer ? "paid" : "unpaid"));
        return answer;
    }

    // Only tests call this.
    internal static void SetAnswerForTest(bool paid) { answer = paid; }
}
