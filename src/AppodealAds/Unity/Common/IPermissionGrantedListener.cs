
namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Interface that should be inherited to respond to events related to the User's Data Collecting.
    /// </summary>
    public interface IPermissionGrantedListener
    {
		/// <summary>
		/// Call this method with the result of the external storage write permission request.
		/// </summary>
		void writeExternalStorageResponse(int result);

		/// <summary>
		/// Call this method with the result of the coarse location permission request.
		/// </summary>
		void accessCoarseLocationResponse(int result);
    }
}
