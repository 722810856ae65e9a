/*
 * Replays the local-position tween after a random whole-number delay from 30 to 49.
 */
using UnityEngine;
public class BaloonRestart : MonoBehaviour {
    public void ReplayTween()
    {
        TweenLocalPosition tween = GetComponent<TweenLocalPosition>();
        tween.delay = Random.Range(30, 50);
        tween.Reset();
        tween.enabled = true;
    }
}
