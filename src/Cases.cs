/*
 * Holds the case list that is indexed by GlobalManager.Instance.CaseNumber. The first instance
 * becomes the singleton, and later ones destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cases : MonoBehaviour
{
    public static Cases Instance;
    public List<CaseData> cases;

    void Awake()
    {
        if (Cases.Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Cases.Instance = this;
    }
}
