/*
 * Spawns NumberOfNPC text objects in Start, all at the world origin, each showing a yellow "@" at
 * size 96. SpawnType 0 builds them with TextMeshPro, and any other value builds them with legacy
 * TextMesh using TheFont, so the two text systems can be compared under the same load.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
      
        /// <summary>
        /// Used only by the TextMesh branch, where it must be assigned or that branch throws.
        /// </summary>
        public Font TheFont;


        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {
            // Zero or a negative count spawns nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Spawn new text object
                if (SpawnType == 0) // TextMeshGameObject
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro myText = go.AddComponent<TextMeshPro>();
                    myText.alignment = TextAlignmentOptions.Center;
                    myText.fontSize = 96;
                    myText.text = "@";

                    myText.color = new Color32(255, 255, 0, 255);
                }
                else // TextGameObject
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh tm = go.AddComponent<TextMesh>();
                    // Puts the font's material on the renderer so the glyphs draw from that font's
                    // texture; the font itself is assigned on the next line.
                    tm.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    tm.font = TheFont;
                    tm.anchor = TextAnchor.MiddleCenter;
                    tm.fontSize = 96;


                    tm.color = new Color32(255, 255, 0, 255);

                    tm.text = "@";
                }
            }
        }
    }
}
