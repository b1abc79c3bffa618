/*
 * Turns pointer presses and releases on a UI area into shots, depending on the match state. A
 * press (or pointer enter) records the start position and raycasts from the main camera to
 * remember what was pressed. A release raycasts again: in keeper mode it reacts to the object
 * under the release point, and in shooter mode it shoots when an upward swipe started on the ball.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlAreaLoader : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler {

    public Vector3 BallPos { get; private set; }
    Vector3 _beginPos, _curPos;
    float _minDistance;
    void Awake () {
        // Integer arithmetic scales a 100-pixel threshold to screen height against 1024, so a
        // 768-pixel-high screen gives 75.
        _minDistance = 100 * Screen.height / 1024;
	}


    Transform _down;
    public void OnPointerDown(PointerEventData eventData)
    {
        Down (Input.mousePosition);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        // Entering the area restarts the gesture just as a press does.
        Down (Input.mousePosition);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Up (Input.mousePosition);
    }

    bool _isSetBallPos;
    void Down(Vector3 pos) {
        _curPos = pos;
        _beginPos = _curPos;
        // Cleared first so that a raycast miss leaves no object from an earlier press.
        _down = null;
        RaycastHit hit;
        Ray ray = CameraManager.Instance.MainCamera.ScreenPointToRay (pos);
        if (!Physics.Raycast (ray, out hit, 100))
            return;
        _down = hit.transform;
    }
    void Up(Vector3 pos) {
        if (MatchLoader.Instance.CurrentState == MatchLoader.State.SMKeeper) {
            _curPos = pos;
            RaycastHit hit;
            Ray ray = CameraManager.Instance.MainCamera.ScreenPointToRay (_curPos);
            if (!Physics.Raycast (ray, out hit, 100))
                return;
            if (hit.transform.tag.Equals ("Keeper"))
                return;
            if (hit.transform.name.Equals("AimArea")) {
                print ("<color='pink'>AimArea</color>");
                if (MatchLoader.Instance.FakedBall != null) {
                    MatchLoader.Instance.FakedBall.ShootByBot (hit.point);
                }
            } else if (hit.transform.name.Equals("Hint")) {
                Destroy (hit.transform.gameObject);
                EventManager.TouchHint.Invoke ();
                print ("<color='pink'>Hint</color>");
                MatchLoader.Instance.CurrentBall.Shoot (hit.point);
            }
        } else if (MatchLoader.Instance.CurrentState == MatchLoader.State.SMShooter) {
            // A release at exactly the press position counts as a tap, not a swipe, and is
            // ignored.
            if (_curPos == pos)
                return;
            if (_down == null)
                return;
            _curPos = pos;
            RaycastHit hit;
            Ray ray = CameraManager.Instance.MainCamera.ScreenPointToRay (_curPos);
            Vector3 delta = _curPos - _beginPos;
            if (!Physics.Raycast (ray, out hit, 100))
                return;
            if (hit.transform.tag.Equals ("Ball"))
                return;
            // BallPos is set only once, from the start point of the first swipe that gets this
            // far.
            if (!_isSetBallPos) {
                BallPos = _beginPos;
                _isSetBallPos = true;
            }
            // With a threshold of 75, a release 80 pixels above the press shoots, but one 80
            // pixels below does not.
            if (delta.y > 0 && delta.magnitude >= _minDistance) {
                if (_down.tag.Equals ("Ball")) {
                    MatchLoader.Instance.CurrentBall.Shoot (hit.point);
                }
            }
        }
        _down = null;
    }

    #region singleton
    private static ControlAreaLoader _instance;
    /// <summary>
    /// Finds the instance in the scene on first access and caches it.
    /// </summary>
    public static ControlAreaLoader Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType (typeof(ControlAreaLoader)) as ControlAreaLoader;
            }
            return _instance;
        }
    }
    #endregion
}
