/*
 * Contract for pulling typed assets out of a loaded AssetBundle or a loaded object. It offers a
 * direct call, or a coroutine that hands its result to a callback.
 */
using System;
using System.Collections;
using UnityEngine;

public interface IAssetExtractor
{
    T GetExactAsset<T>(AssetBundle bundle, string assetName) where T : UnityEngine.Object;
    IEnumerator GetExactAssetAsync<T>(AssetBundle bundle, string assetName, Action<T> onFinish) where T : UnityEngine.Object;
    UnityEngine.Object[] GetAllAssets(AssetBundle bundle);
    T GetExactAsset<T>(UnityEngine.Object asset) where T : UnityEngine.Object;
}
