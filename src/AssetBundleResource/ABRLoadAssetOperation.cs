using System;
using UnityEngine;


namespace AssetBundleResource
{
	/// <summary>
	/// A h r load asset operation base.
	/// </summary>
	public abstract class ABRLoadAssetOperationBase : ABRAsyncOperation
	{
		/// <summary>
		/// Gets the asset.
		/// </summary>
		/// <returns>The asset.</returns>
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}


	/// <summary>
	/// A r load asset operation.
	/// </summary>
	public class ABRLoadAssetOperation : ABRLoadAssetOperationBase
	{
		/// <summary>
		/// The name of the asset bundle.
		/// </summary>
		protected string assetBundleName;
		/// <summary>
		/// The name of the asset.
		/// </summary>
		protected string assetName;
		/// <summary>
		/// The type of the asset.
		/// </summary>
		protected Type assetType;
		/// <summary>
		/// The succeeded.
		/// </summary>
		protected Action< ABRLoadAssetOperation, bool > succeeded;
		/// <summary>
		/// The failed.
		/// </summary>
		protected Action< ABRLoadAssetOperation, bool > failed;
		/// <summary>
		/// The request.
		/// </summary>
		protected AssetBundleRequest request;
		/// <summary>
		/// The is done.
		/// </summary>
		protected bool isDone;
		/// <summary>
		/// The is finished.
		/// </summary>
		protected bool isFinished;
		/// <summary>
		/// Initializes a new instance of the <see cref="AssetBundleResource.ABRLoadAssetOperation"/> class.
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="assetName">Asset name.</param>
		/// <param name="assetType">Asset type.</param>
		/// <param name="succeeded">Succeeded.</param>
		/// <param name="failed">Failed.</param>
		public ABRLoadAssetOperation(string assetBundleName, string assetName, Type assetType, Action< ABRLoadAssetOperation, bool > succeeded, Action< ABRLoadAssetOperation, bool > failed)
		{
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
			this.assetType = assetType;
			this.succeeded = succeeded;
			this.failed = failed;
		}
		/// <summary>
		/// Gets the asset.
		/// </summary>
		/// <returns>The asset.</returns>
		public override T GetAsset<T>()
		{
			// Returns null until the async request has finished and produced an asset.
			if(request != null && request.isDone && request.asset != null)
			{
				return request.asset as T;
			}
			
			return null;
		}
		/// <summary>
		/// Gets all asset.
		/// </summary>
		/// <returns>The all asset.</returns>
		public UnityEngine.Object[] GetAllAsset()
		{
			if(request != null && request.isDone && request.allAssets != null)
			{
				return request.allAssets;
			}

			return null;
		}
		/// <summary>
		/// Gets the name of the asset bundle.
		/// </summary>
		/// <returns>The asset bundle name.</returns>
		public string GetAssetBundleName()
		{
			return assetBundleName;
		}
		/// <summary>
		/// Determines if is done.
		/// </summary>
		/// <returns><c>true</c> if is done; otherwise, <c>false</c>.</returns>
		public override bool IsDone()
		{
			// IsDone also fires the success callback, exactly once, on the first poll after the
			// request completes; it must be polled for the callback to run.
			if(!isFinished)
			{
				if(request != null && request.isDone)
				{
					if(succeeded != null)
					{
						succeeded(this, true);
					}
					
					isFinished = true;
				}
				else if(isDone && request == null)
				{
					isFinished = true;
				}
			}

			return isFinished;
		}
		/// <summary>
		/// Gets the progress.
		/// </summary>
		/// <returns>The progress.</returns>
		public override float GetProgress()
		{
			return request == null ? 0.0f : request.progress;
		}
		/// <summary>
		/// Successed processing.
		/// </summary>
		public virtual void Succeeded(UserCaching.AssetBundleWWW www, bool isUnload)
		{
			// A second success call is ignored once a request exists, so the asset is requested
			// once only.
			if(request != null)
			{
				return;
			}
			
			// The request starts here, but the success callback waits until IsDone sees it
			// complete.
			request = www.assetBundle.LoadAssetAsync(assetName, assetType);
			isDone = true;
		}
		/// <summary>
		/// Failed processing.
		/// </summary>
		public virtual void Failed(UserCaching.AssetBundleWWW www, bool isUnload)
		{
			// Failure reports right away and marks the operation done, so the next IsDone poll
			// finishes it.
			if(failed != null)
			{
				failed(this, isUnload);
			}
			
			isDone = true;
		}
	}

	/// <summary>
	/// A r load sub asset operation.
	/// </summary>
	public class ABRLoadSubAssetOperation : ABRLoadAssetOperation
	{
		protected string subAssetName;
		/// <summary>
		/// Initializes a new instance of the <see cref="AssetBundleResource.ABRLoadSubAssetOperation"/> class.
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="assetName">Asset name.</param>
		/// <param name="subAssetName">Sub asset name.</param>
		/// <param name="assetType">Asset type.</param>
		public ABRLoadSubAssetOperation(string assetBundleName, string assetName, string subAssetName, Type assetType, Action< ABRLoadAssetOperation, bool > succeeded, Action< ABRLoadAssetOperation, bool > failed) : base(assetBundleName, assetName, assetType, succeeded, failed)
		{
			this.subAssetName = subAssetName;
		}
		/// <summary>
		/// Successed processing.
		/// </summary>
		public override void Succeeded(UserCaching.AssetBundleWWW www, bool isUnload)
		{
			if(request != null)
			{
				return;
			}
			
			// With no sub-asset name this loads the main asset as the base class does; otherwise
			// it loads by the sub-asset name with its sub-assets, so GetAllAsset returns them.
			if(string.IsNullOrEmpty(subAssetName))
			{
				request = www.assetBundle.LoadAssetAsync(assetName, assetType);
			}
			else
			{
				request = www.assetBundle.LoadAssetWithSubAssetsAsync(subAssetName, assetType);
			}

			isDone = true;
		}
	}

	/// <summary>
	/// A r load manifest operation.
	/// </summary>
	public class ABRLoadManifestOperation : ABRLoadAssetOperation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AssetBundleResource.ABRLoadManifestOperation"/> class.
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		public ABRLoadManifestOperation(string assetBundleName, string assetName, Type assetType, Action< ABRLoadAssetOperation, bool > succeeded, Action< ABRLoadAssetOperation, bool > failed) : base(assetBundleName, assetName, assetType, succeeded, failed)
		{
		}
		/// <summary>
		/// Determines if is done.
		/// </summary>
		/// <returns><c>true</c> if is done; otherwise, <c>false</c>.</returns>
		public override bool IsDone()
		{
			// Same completion rules as the base: the success callback fires once on the first poll
			// after the request ends.
			if(!isFinished)
			{
				if(request != null && request.isDone)
				{
					if(succeeded != null)
					{
						succeeded(this, true);
					}
					
					isFinished = true;
				}
				else if(isDone && request == null)
				{
					isFinished = true;
				}
			}
			
			return isFinished;
		}
	}
}
