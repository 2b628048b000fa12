using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sends every edit in this InputField to Attributes.PlayerNameSet.
/// </summary>
public class PN_InputFieldManager : MonoBehaviour
{
    public GameObject _PlayerAndEnemyAttributes;

    // the inputfield component associated with this inputfield manager
    InputField nameInputField;

    void Awake()
    {
        // Needs a scene object named "PlayerAndEnemyAttributes" that has Attributes.
        _PlayerAndEnemyAttributes = GameObject.Find("PlayerAndEnemyAttributes");
        Attributes _Attributes = _PlayerAndEnemyAttributes.GetComponent<Attributes>();
        //add a listener to the value changed event that sets the player name
        nameInputField = gameObject.GetComponent<InputField>();

        nameInputField.onValueChanged.AddListener(_Attributes.PlayerNameSet);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
