/*
 * Holds references for the ad-ready view, active view and counter text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IncomeDoubler : MonoBehaviour {

    public GameObject AdReady;
    public GameObject Active;
    public TextMeshProUGUI CounterText;
}
