/*
 * Receives the integer results of the storage-write and coarse-location permission requests.
 */
using UnityEngine;

namespace AppodealAds.Unity.Common 
{
    public interface IPermissionGrantedListener 
    {

        void writeExternalStorageResponse(int result);

        void accessCoarseLocationResponse(int result);
    }
}
