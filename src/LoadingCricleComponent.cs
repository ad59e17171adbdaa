/*
 * Shows a spinning loading circle through a static instance set in Awake. AddLoadingCricle
 * activates the root at once and starts the spin now or after a delay through Invoke.
 * RemoveLoadingCricle cancels any pending delayed start, stops the tween and hides both nodes. The
 * root's active state acts as the flag that turns a repeated add or remove into a no-op.
 */
using DG.Tweening;
using UnityEngine;

/*
 * @description 加载圈
 */
public class LoadingCricleComponent : MonoBehaviour
{
    public GameObject cricle;
    public GameObject rootNode;                     //根节点

    private static LoadingCricleComponent gManager;

    public static LoadingCricleComponent GetInstance()
    {
        return gManager;
    }

    void Awake()
    {
        gManager = this;
    }

    /// <summary>
    /// 显示一个loading cricle
    /// 如果已经有了,就无需再此添加
    /// </summary>
    /// <param name="delay"></param>
    public void AddLoadingCricle(float delay = 0) {
        if (rootNode.activeSelf) {
            return;
        }
        rootNode.SetActive(true);

        if (delay <= 0) {
            Show ();
        } else {
            Invoke ("Show", delay);
        }
    }

    public void RemoveLoadingCricle() {
        if (!rootNode.activeSelf) {
            return;
        }
        Hide ();
        rootNode.SetActive(false);
    }

    private void Show() {
        cricle.transform.parent.gameObject.SetActive (true);
        // Incremental loops add 180 degrees each second, so the circle turns for 100 seconds and
        // then stops.
        cricle.transform.DOLocalRotate (new Vector3 (0, 0, 180), 1).SetLoops (100, LoopType.Incremental);
    }

    private void Hide() {
        CancelInvoke ("Show");
        cricle.transform.DOKill (true);
        cricle.transform.parent.gameObject.SetActive (false);
    }
}
