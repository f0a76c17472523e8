/*
 * Declares a callback that receives a result of type R, which must implement Result.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
    public partial interface ResultCallback<R> where R : Result {
        void onResult(R arg_Result_1);
    }
}
