/*
 * Shows an overlay over a random anchored area, fades its alpha from 1 to 0 over three seconds,
 * then deactivates itself.
 */
using UnityEngine;

public class OgreProjection : MonoBehaviour
{
    private float _fadeDuration = 3.0f;
    private float _sizeFactor = 3.0f;
    private float _alphaSpeed = 1.0f;

    private CanvasRenderer _fadeRenderer;

    private Vector2 _randMin;
    private Vector2 _randMax;

    /// <summary>
    /// Never assigned, so it stays 0 and the fade ends at full transparency.
    /// </summary>
    private float _alphaTarget;

    private RectTransform _rectTransform;

    void Awake()
    {
        _rectTransform = gameObject.GetComponent<RectTransform>();
        _fadeRenderer = gameObject.GetComponent<CanvasRenderer>();
        _randMin = Vector2.zero;
        _randMax = Vector2.zero;

        // The speed is -1/3 per second, so a full fade from alpha 1 takes _fadeDuration, 3
        // seconds.
        _alphaSpeed = -1.0f / _fadeDuration;
    }

    void Update()
    {
        float alpha = _fadeRenderer.GetAlpha();
        alpha += _alphaSpeed * Time.deltaTime;
        if (_alphaSpeed > 0.0f && alpha > _alphaTarget || _alphaSpeed < 0.0f && alpha < _alphaTarget)
        {
            alpha = _alphaTarget;
            _fadeRenderer.SetAlpha(alpha);
            // Deactivating stops Update until Display reactivates the object.
            gameObject.SetActive(false);
        }
        else
        {
            _fadeRenderer.SetAlpha(alpha);
        }
    }

    public void Display()
    {
        gameObject.SetActive(true);
        _fadeRenderer.SetAlpha(1.0f);
        if (_rectTransform != null)
        {
            _randMin.x = Random.Range(0.0f, 1.0f);
            _randMin.y = Random.Range(0.0f, 1.0f);
            // The max anchor is the min times three, clamped to 1: a min of (0.2, 0.5) gives a max
            // of (0.6, 1.0), and a min of 0 gives an empty area.
            _randMax = _randMin * _sizeFactor;
            _randMax.x = Mathf.Clamp(_randMax.x, 0.0f, 1.0f);
            _randMax.y = Mathf.Clamp(_randMax.y, 0.0f, 1.0f);
            _rectTransform.anchorMin = _randMin;
            _rectTransform.anchorMax = _randMax;
            _rectTransform.offsetMin = Vector2.zero;
            _rectTransform.offsetMax = Vector2.zero;
        }
    }
}
