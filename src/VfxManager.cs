/*
 * Singleton that places and plays pickup and purchase effects: the coin and star effects are moved
 * onto a 3D object's on-screen spot or a UI element's position before Play, and the build and buy
 * particles jump to a given transform.
 */
using System;
using UnityEngine;

public class VfxManager : MonoBehaviour
{
  public static VfxManager inst;
  public Camera cam;
  public GetCoinVfx getCoinVfx;
  public GetCoinVfx getStarVfx;
  public GetCoinVfx getCoinVfx2D;
  public GetCoinVfx getStarVfx2D;
  public ParticleSystem buildVfx;
  public ParticleSystem buyGrilVfx;

  void Awake()
  {
    inst = this;
  }

  // Start is called before the first frame update
  void Start()
  {
    if (cam == null)
    {
      cam = Camera.main;
    }
  }


  public void PlayGetCoinVfx(int num, Transform obj3d, Action onVfxEnd = null)
  {
    var pos = new Vector2();
    if (obj3d != null)
    {
      // The world position goes to screen space with cam, then into the effect parent's local
      // space; a null object leaves the anchored position at (0, 0).
      RectTransformUtility.ScreenPointToLocalPointInRectangle(getCoinVfx.transform.parent as RectTransform, RectTransformUtility.WorldToScreenPoint(cam, obj3d.position), cam, out pos);
    }
    var ui = getCoinVfx.transform as RectTransform;
    ui.anchoredPosition = pos;
    getCoinVfx.Play(num, ui.position, onVfxEnd);
  }
  public void PlayGetCoinVfx(int num, RectTransform obj2d, Action onVfxEnd = null)
  {
    var pos = new Vector3();
    if (obj2d != null)
    {
      // The world-space offset from the effect's parent is applied as a local position, so it
      // matches the target when the parent is unrotated and unscaled.
      pos = obj2d.transform.position - getCoinVfx2D.transform.parent.transform.position;
    }
    var ui = getCoinVfx2D.transform as RectTransform;
    ui.localPosition = pos;
    getCoinVfx2D.Play(num, ui.position, onVfxEnd);
  }

  public void PlayGetStarVfx(int num, Transform obj3d, Action onVfxEnd = null)
  {
    var pos = new Vector2();
    if (obj3d != null)
    {
      RectTransformUtility.ScreenPointToLocalPointInRectangle(getStarVfx.transform.parent as RectTransform, RectTransformUtility.WorldToScreenPoint(cam, obj3d.position), cam, out pos);
    }
    var ui = getStarVfx.transform as RectTransform;
    ui.anchoredPosition = pos;
    getStarVfx.Play(num, ui.position, onVfxEnd);
  }
  public void PlayGetStarVfx(int num, RectTransform obj2d, Action onVfxEnd = null)
  {
    var pos = new Vector3();
    if (obj2d != null)
    {
      pos = obj2d.transform.position - getStarVfx2D.transform.parent.transform.position;
    }
    var ui = getStarVfx2D.transform as RectTransform;
    ui.localPosition = pos;
    getStarVfx2D.Play(num, ui.position, onVfxEnd);
  }

  public void PlayBuildVfx(Transform pos)
  {
    // There is one shared system, so a new call moves and restarts any effect still playing.
    buildVfx.transform.position = pos.position;
    buildVfx.Play();
  }

  public void PlayBuyVfx(Transform pos)
  {
    buyGrilVfx.transform.position = pos.position;
    buyGrilVfx.Play();
  }
}
