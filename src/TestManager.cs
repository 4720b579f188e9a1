/*
 * Half a second after Start, activates the SnakeHead child of every GameObject found whose name
 * starts with _Enemy.
 */
using System.Linq;
using UnityEngine;

public class TestManager : MonoBehaviour
{
    GameObject[] objs;
    private void Start()
    {
        objs = FindObjectsOfType(typeof(GameObject))
     .Select(g => g as GameObject).Where(g => g.name.StartsWith("_Enemy")).ToArray();

        Invoke("EnableHeads", 0.5f);
    }

    void EnableHeads()
    {
        foreach (GameObject go in objs)
        {
            go.transform.Find("SnakeHead").gameObject.SetActive(true);
        }
    }
}
