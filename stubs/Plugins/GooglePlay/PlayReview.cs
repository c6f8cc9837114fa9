// Stand-in for the Google Play In-App Review plug-in (namespaces Google.Play.Common, Google.Play.Review):
// there is no store here, so the review flow is requested and "launched" at once and both steps end with NoError;
// nothing is shown and nothing is sent. The operations can be yielded on in a coroutine like the real ones.
using UnityEngine;

namespace Google.Play.Common
{
    /// <summary>An asynchronous Play operation; yield on it in a coroutine until it is done.</summary>
    public abstract class PlayAsyncOperation<TResult, TError> : CustomYieldInstruction
    {
        TResult result;

        public bool IsDone { get; protected set; }
        public TError Error { get; protected set; }

        public override bool keepWaiting { get { return !IsDone; } }

        public TResult GetResult() { return result; }

        protected void Finish(TResult value, TError error)
        {
            result = value;
            Error = error;
            IsDone = true;
        }
    }

    /// <summary>The empty result of an operation that only succeeds or fails.</summary>
    public class VoidResult
    {
    }
}

namespace Google.Play.Review
{
    using Google.Play.Common;

    public enum ReviewErrorCode
    {
        NoError = 0,
        ErrorRequestingFlow = 1,
        ErrorLaunchingFlow = 2,
        PlayStoreNotFound = 3
    }

    /// <summary>The token that allows one review flow to be launched.</summary>
    public class PlayReviewInfo
    {
        internal bool used;
    }

    internal sealed class ReviewOperation<TResult> : PlayAsyncOperation<TResult, ReviewErrorCode>
    {
        internal ReviewOperation(TResult value, ReviewErrorCode error)
        {
            Finish(value, error);
        }
    }

    public class ReviewManager
    {
        /// <summary>Asks for a review token; with no store it is granted at once.</summary>
        public PlayAsyncOperation<PlayReviewInfo, ReviewErrorCode> RequestReviewFlow()
        {
            return new ReviewOperation<PlayReviewInfo>(new PlayReviewInfo(), ReviewErrorCode.NoError);
        }

        /// <summary>Launches the review flow with a token from RequestReviewFlow; ends at once (the player "closed" it).</summary>
        public PlayAsyncOperation<VoidResult, ReviewErrorCode> LaunchReviewFlow(PlayReviewInfo reviewInfo)
        {
            if (reviewInfo == null || reviewInfo.used)
                return new ReviewOperation<VoidResult>(null, ReviewErrorCode.ErrorLaunchingFlow);
            reviewInfo.used = true;
            return new ReviewOperation<VoidResult>(new VoidResult(), ReviewErrorCode.NoError);
        }
    }
}
