// Stand-in for the Android in-app billing plug-in (AndroidPurchases, PurchaseInfo, and its JSON
// reader IABLitJson.JsonMapper, which hands on to the LitJson package). There is no store here, so
// every purchase is answered unpaid: on the next frame after PurchaseItem the plug-in sends
// OnRequestPurchaseResponse("RESULT_USER_CANCELED") to the scene's object named
// MyUnityGameObjectReceiver, as the real plug-in answers through that object. Only a test may
// make it answer "RESULT_OK", by setting AndroidPurchases.TestAnswer itself.
using UnityEngine;

public static class AndroidPurchases
{
	/// <summary>The object the plug-in answers to, by name.</summary>
	public const string Receiver = "MyUnityGameObjectReceiver";

	/// <summary>
	/// For tests only (no game or start code sets it): the answer PurchaseItem sends from now on,
	/// taken when PurchaseItem is called. A test that sets "RESULT_OK" sets it back.
	/// </summary>
	public static string TestAnswer = "RESULT_USER_CANCELED";

	/// <summary>Starts the billing service: there is none to start.</summary>
	public static void Load() { }

	/// <summary>Stops the billing service: there is none to stop.</summary>
	public static void StopInAppBilling() { }

	/// <summary>Asks the store for the item; the answer comes on the next frame (see the header).</summary>
	public static void PurchaseItem(string productId)
	{
		GameObject holder = new GameObject("Billing answer");
		holder.AddComponent<Answer>().message = TestAnswer;
	}

	/// <summary>Tells the store a purchase was recorded: there is no store to tell.</summary>
	public static void UpdatePurchase(PurchaseInfo info) { }

	/// <summary>Sends the answer on its first frame, then goes.</summary>
	sealed class Answer : MonoBehaviour
	{
		public string message;

		void Update()
		{
			GameObject receiver = GameObject.Find(Receiver);
			if (receiver != null)
				receiver.SendMessage("OnRequestPurchaseResponse", message);
			Destroy(gameObject);
		}
	}
}

/// <summary>A purchase as the plug-in reports it in OnPurchaseResponse; the game reads no field of it.</summary>
public class PurchaseInfo
{
}

namespace IABLitJson
{
	public static class JsonMapper
	{
		public static T ToObject<T>(string json) { return global::LitJson.JsonMapper.ToObject<T>(json); }
	}
}
