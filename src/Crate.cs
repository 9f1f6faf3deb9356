/*
 * Controls a crate that drops into the play area and then sits idle. SetStartState records level
 * and layer, starts the landing animation and tweens the crate down to a random height inside
 * GameController.GameArea over 0.8 s, then switches to a looping idle animation. It also keeps a
 * per-type crate count in the shared BaseProfile: the count rises when a crate is created (unless
 * it is generated at start) and falls in Death, which also stamps the time. The collider and
 * renderers are cached for hit tests and sorting.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Crate : MonoBehaviour {

    private SkeletonAnimation _skeletonAnimation;

    public int Layer { get; private set; }
    public int Level { get; private set; }
    public float DropPoint;
    private Sequence seq;

    private Collider2D _collider;
    private Renderer[] _renderer;
    private Sequence _createTween;
    private bool _isDeath;

    public void SetStartState(int level, int layer, bool tutorial = false, bool generatedAtStart = false) {
        Level = level;
        Layer = layer;
        _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        _skeletonAnimation.state.SetAnimation(0, "landing", false);
        // The drop height is picked between yMin and yMax of the game area; only y changes, so the
        // crate keeps the x and z it was spawned with.
        float dropPoint = Random.Range(GameController.GameArea.yMin, GameController.GameArea.yMax);
        DropPoint = dropPoint;

        _createTween = DOTween.Sequence();
        _createTween.Append(
            transform.DOMove(new Vector3(transform.position.x, dropPoint, transform.position.z), 0.8f)
                .SetEase(Ease.InCubic).OnComplete(() => {
                SetIdleAnim();
            }));

        _collider = GetComponent<BoxCollider2D>();
        // Only the first child MeshRenderer is cached, so after this call GetRenderer accepts only
        // id 0.
        _renderer = new Renderer[1];
        _renderer[0] = GetComponentInChildren<MeshRenderer>();

        if (!generatedAtStart) {
             // The profile key is Level + 1, so a level 0 crate is counted under type 1, the same
             // key Death decrements.
             int crateType = Level + 1;
             int count = BaseProfile.instance.GetCrateAtGame(crateType);
             BaseProfile.instance.SetCrateAtGame(crateType, count + 1);
        }
        _isDeath = false;
    }

    public void Death() {
        Destroy(gameObject);
        // The flag lets the count drop and the timestamp update happen at most once, even if Death
        // is called again before the deferred Destroy removes the object.
        if (_isDeath) return;
        _isDeath = true;
        int crateType = Level + 1;
        int count = BaseProfile.instance.GetCrateAtGame(crateType);
        BaseProfile.instance.SetCrateAtGame(crateType, count - 1);

        // Stored as whole seconds since GameController.BaseDateTime; the long cast drops the
        // fraction.
        BaseProfile.instance.lastCrateGeneratedTimestamp =
            (long) (System.DateTime.Now - GameController.BaseDateTime).TotalSeconds;
    }

    private void OnDestroy() {
        if (_createTween != null) {
            // Killing the sequence keeps its OnComplete from running SetIdleAnim on a destroyed
            // crate.
            _createTween.Kill();
            _createTween = null;
        }
    }

    private void SetIdleAnim() {
        // The drop has finished, so OnDestroy has nothing left to kill.
        _createTween = null;
        _skeletonAnimation.state.SetAnimation(1, "landing", false);
        _skeletonAnimation.state.AddAnimation(1, "idle", true, 0);
        // Each AnimationName assignment uses the loop flag set just before it, so the skeleton
        // ends on a looping idle after a one-shot landing.
        _skeletonAnimation.loop = false;
        _skeletonAnimation.AnimationName = "landing";
        _skeletonAnimation.loop = true;
        _skeletonAnimation.AnimationName = "idle";
    }

    public Collider2D GetCollider() {
        return _collider;
    }

    public Renderer GetRenderer(int id = 0) {
        return _renderer[id];
    }

    public void SetSortingOrderLayer(string name) {
        if (_renderer == null) {
            // If SetStartState has not run yet, every child SpriteRenderer is cached instead, and
            // the sorting change applies to all of them.
            _renderer = GetComponentsInChildren<SpriteRenderer>();
        }

        for (int i = 0; i < _renderer.Length; i++) {
            _renderer[i].sortingLayerName = name;
        }
    }

    public void SetSortingOrderId(int value) {
        if (_renderer == null) {
            _renderer = GetComponentsInChildren<SpriteRenderer>();
        }

        for (int i = 0; i < _renderer.Length; i++) {
            _renderer[i].sortingOrder = value;
        }
    }
}
