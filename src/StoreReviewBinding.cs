using UnityEngine;
using System.Runtime.InteropServices; 

public class StoreReviewBinding : MonoBehaviour
{ 
[DllImport ("__Internal", EntryPoint="RequestReviewDialogInXCode")]  
	private static extern void RequestReviewDialogInXCode();
	
    /// <summary>
    /// Opens the native store review dialog; only available on iOS.
    /// </summary>
	public static void RequestReviewDialog()
	{
#if UNITY_IOS
	    //For iPhone
		RequestReviewDialogInXCode();
#else
		throw new System.NotImplementedException("RequestReviewDialog() not implemented on this platform. It is an iOS function only!");
#endif
    }
	
}
