/*
 * An abstract KBI service that asks for a review of the app with the given id.
 */
using UnityEngine;

namespace VELMENEX.DevKit.APP
{
    public abstract class AReviewApp : KBI<AReviewApp>
    {
        public abstract void ReviewApp(string appid);
    }
}
