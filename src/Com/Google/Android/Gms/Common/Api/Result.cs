/*
 * Declares a result contract whose one member reports the operation's Status.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
    public partial interface Result {
        Status getStatus();
    }
}
