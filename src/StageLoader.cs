/*
 * Base behaviour for a stage panel that slides in from the right and out to the left, and fills
 * its slots with one knockout-match widget per current match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageLoader : MonoBehaviour
{
    protected RectTransform _rectTranform;

    private Vector2 _startOutPos;
    private Vector2 _endOutPos;

    private Vector2 _startInPos;
    private Vector2 _endInPos;

    private List<KnockoutMatchInfoLoader> _loaders = new List<KnockoutMatchInfoLoader>();

    /// <summary>
    /// Positions keep the panel's current y: it starts at x 800, slides in to 0 and out to -800, so
    /// it stays off screen until IEMoveIn runs.
    /// </summary>
    public virtual void Awake()
    {
        _rectTranform = GetComponent<RectTransform>();

        _startInPos = new Vector2(800, _rectTranform.anchoredPosition.y);
        _endInPos = new Vector2(0, _rectTranform.anchoredPosition.y);

        _startOutPos = _endInPos;
        _endOutPos = new Vector2(-800f, _rectTranform.anchoredPosition.y);

        _rectTranform.anchoredPosition = _startInPos;
    }

    public virtual IEnumerator IEMoveIn()
    {
        yield return StartCoroutine(CanvasManager.Instance.IEMoveObjectByX(gameObject, _endInPos));
    }

    public virtual IEnumerator IEMoveOut()
    {
        yield return StartCoroutine(CanvasManager.Instance.IEMoveObjectByX(gameObject, _endOutPos));

        // The panel is destroyed only once the move-out coroutine has finished.
        Destroy(gameObject);
    }

    protected void InitKnockoutMatchInfo(Transform parent)
    {
        // Old widgets are destroyed first so repeated calls do not stack them.
        if (_loaders.Count > 0)
        {
            foreach (KnockoutMatchInfoLoader loader in _loaders)
            {
                Destroy(loader.gameObject);
            }

            _loaders = new List<KnockoutMatchInfoLoader>();
        }

        for (int i = 0; i < ControlCenter.Instance.MyTournamentManager.CurMatches.Count; i++)
        {
            GameObject knockoutInfoObj = Instantiate(PrefabPool.Instance.KnockoutMatchInfoPrefab);
            // Match i goes under the i-th child of parent, so parent needs at least
            // CurMatches.Count children; false keeps the prefab's local layout.
            knockoutInfoObj.transform.SetParent(parent.GetChild(i), false);
            KnockoutMatchInfoLoader loader = knockoutInfoObj.GetComponent<KnockoutMatchInfoLoader>();
            loader.MyMatch = ControlCenter.Instance.MyTournamentManager.CurMatches[i];
            loader.Init();

            _loaders.Add(loader);
        }
    }
}
