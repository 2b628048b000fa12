/*
 * Sets up a 3D floor button for one level and raises onBtn when the floor's collider is clicked.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelBtn : MonoBehaviour
{
  public Collider cld;
  public MeshRenderer floor;
  public Material[] stateMats;
  public TextMesh[] labels;
  public TextMesh price;

  [HideInInspector] public LevelConfig levelConfig;
  [HideInInspector] public LevelState levelState;

  public UnityEvent onBtn;

  public void Init(LevelConfig level, LevelState state)
  {
    levelConfig = level;
    levelState = state;
    for (var i = 0; i < labels.Length; i++)
    {
      labels[i].text = "第" + level.index + "层";
    }
    price.text = level.replayPrice + "";
    price.gameObject.SetActive(state >= LevelState.Cleared);
    // The material is indexed by the state's numeric value, so stateMats needs one entry per
    // state.
    floor.material = stateMats[(int)state];
    if (state < LevelState.Cleared)
    {
      // Uncleared floors turn 2 degrees per level around Y; for example, level 30 turns to 60
      // degrees.
      floor.transform.localEulerAngles = Vector3.up * level.index * 2;
    }
  }

  void OnMouseDown()
  {
    if (onBtn != null)
    {
      onBtn.Invoke();
    }
  }
}
