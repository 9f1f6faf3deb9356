/*
 * Shows a fish that fades out and leaves a floating coin-reward label on the UI canvas, and can be
 * reused. Awake finds the canvas, camera and GameController by object name, creates the label from
 * GameController.CoinPrefab if none is assigned, caches its Text and Image, remembers the text
 * colour and then calls Reset. Anim fades the fish, then ShowCoin places the label above the fish
 * on screen and tweens it upward while fading it out. A Reset is scheduled 3 s after each Anim,
 * and disabling the object also resets it, so the fish ends up parked and inactive.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Fish : MonoBehaviour {
    /// <summary>
    /// Fully transparent white; tweening to it fades a UI element out without changing its hue.
    /// </summary>
    private static readonly Color CLEAR_COLOR = new Color(1f, 1f, 1f, 0f);
    private Camera _camera;
    public GameObject Coin;
    private MeshRenderer _spriteRenderer;
    private Vector3 _startPos;
    private GameController GameController;

    private GameObject _mainCanvas;
    private Color _textColor;

    private Text _text;
    private Image _image;
    private float _coefficient;
    private Tween _fadeTween;
    private Sequence _coinTween;
    private bool timer;

    void Awake() {
        _mainCanvas = GameObject.Find("Canvas");
        _camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        GameController = GameObject.Find("Game").GetComponent<GameController>();
        InitCoin();
        GetRenderer();
        CacheComponents();
        // Saved before any tween runs, so Reset can restore the text after it has been faded to
        // CLEAR_COLOR.
        _textColor = Coin.transform.GetChild(0).GetComponent<Text>().color;
        _startPos = transform.position;
        Reset();
    }

    public MeshRenderer GetRenderer() {
        if (_spriteRenderer == null) {
            _spriteRenderer = GetComponentInChildren<MeshRenderer>();
        }

        return _spriteRenderer;
    }

    public void InitCoin() {
        if (Coin == null) {
            Coin = Instantiate(global::GameController.CoinPrefab);
            // worldPositionStays false keeps the prefab's local layout under the canvas, and
            // sibling index 0 draws the label behind the canvas's other children.
            Coin.transform.SetParent(_mainCanvas.transform, false);
            Coin.transform.SetSiblingIndex(0);
        }
    }

    private void ClearAnim() {
        if (_fadeTween != null) {
            _fadeTween.Kill();
            _fadeTween = null;
        }

        if (_coinTween != null) {
            _coinTween.Kill();
            _coinTween = null;
        }
    }

    private void CacheComponents() {
        // Both need Coin; if it is missing they stay null and Reset skips them.
        if (_text == null && Coin != null) {
            _text = Coin.transform.GetChild(0).GetComponent<Text>();
        }

        if (_image == null && Coin != null) {
            _image = Coin.GetComponent<Image>();
        }
    }

    public void Init() {
        GetComponent<SkeletonAnimation>().Initialize(true);
    }

    public void Anim(int coinsNum, bool showFish) {
        CacheComponents();
        // Dropping the pending Reset from an earlier Anim restarts the 3 s timer, so a quick
        // second call is not cut short.
        CancelInvoke();
        Invoke("Reset", 3f);
        // With showFish the coin waits for the 1 s fade of the fish's first material; otherwise it
        // shows at once. With no renderer the coin never shows, since ShowCoin checks it too.
        if (showFish && _spriteRenderer != null) {
            _fadeTween = _spriteRenderer.materials[0].DOFade(0, 1f).SetEase(Ease.InQuint).OnComplete(() => {
                ShowCoin(coinsNum);
            });
            return;
        }

        ShowCoin(coinsNum);
    }

    private void ShowCoin(int coinsNum) {
        // No coin label appears while GameController.LabActive is true.
        if (_spriteRenderer != null && !GameController.LabActive) {
            Coin.gameObject.SetActive(true);
            _spriteRenderer.sortingLayerName = "default";
            _text.text = string.Format("+" + global::GameController.FormatPrice(coinsNum));
            var coinPos = _camera.WorldToScreenPoint(transform.position);
            Coin.transform.position = new Vector3(coinPos.x, coinPos.y + 10, coinPos.z);

            _coinTween = DOTween.Sequence();
            _coinTween.Append(Coin.transform.DOScale(Vector3.one, 0.4f));
            // The joined tweens run in parallel: scale to 1 in 0.4 s, rise 30 px linearly over 1
            // s, the image fades over the first 0.5 s and the text over the second 0.5 s.
            _coinTween.Join(Coin.transform.DOMoveY(Coin.transform.position.y + 30, 1f).SetEase(Ease.Linear));
            _coinTween.Join(_text.DOColor(CLEAR_COLOR, 0.5f).SetDelay(0.5f));
            _coinTween.Join(_image.DOColor(CLEAR_COLOR, 0.5f));
            _coinTween.Play();
        }
    }

    public void Reset() {
        CacheComponents();
        ClearAnim();

        if (Coin != null) {
            Coin.transform.SetParent(_mainCanvas.transform, false);
            Coin.gameObject.SetActive(false);
        }

        if (_text != null) {
            _text.color = _textColor;
        }
        
        if (_image != null) {
            _image.color = Color.white;
        }
        
        try {
            if (_spriteRenderer != null) {
                // Reading materials can throw; the catch only logs, so the rest of Reset still
                // parks and hides the fish.
                _spriteRenderer.materials[0].color = Color.white;
            }
        }
        catch (Exception e) {
            Debug.Log(e.Message);
        }

        // Parks the fish at (100, 100, 0), away from play, before deactivating it.
        transform.position = new Vector3(100, 100);
        gameObject.SetActive(false);
    }

    private void OnDisable() {
        // An outside disable runs the same cleanup, so no tween keeps running on a hidden fish.
        Reset();
    }
}
