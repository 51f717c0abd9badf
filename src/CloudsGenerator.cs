/*
 * Scatters cloud prefabs once at Start over the XZ area from StartPos to EndPos, stepping in rows
 * along z and columns along x with random spacing that scales with Density. Each candidate point
 * is mapped to a HeightMap pixel. A prefab is placed only where the green channel is at least
 * 0.75, and its size comes from the blue channel. Every clone is parented to this object, so
 * Update's steady move along -z carries all the clouds together.
 */
using UnityEngine;

public class CloudsGenerator : MonoBehaviour {
    public Texture2D HeightMap;
    public float Density = 2;
    public GameObject[] Prefabs = new GameObject[0];
    public Vector3 StartPos = Vector3.zero;
    public Vector3 EndPos = new Vector3(100, 0, 100);

    void Start() {
        int Count = 0;
        Vector3 Pos = StartPos;
        while (Pos.z < EndPos.z) {
            // z moves forward before the row is filled, so the first row lies past StartPos.z, and
            // the last row can land beyond EndPos.z.
            Pos.z += Random.Range(Density/2, Density*1.5f);
            Pos.x = StartPos.x;
            while (Pos.x < EndPos.x) {
                // With Density 2, columns are between 0.4 and 10 units apart.
                Pos.x += Random.Range(Density/5, Density*5);
                // Maps position to pixels as a share of the span from StartPos.
                int x = (int)(HeightMap.width * (Pos - StartPos).x / (EndPos - StartPos).x);
                // With a 256-pixel-wide map, StartPos.x 0, EndPos.x 100 and Pos.x 50, the pixel
                // column is 128.
                int y = (int)(HeightMap.height * (Pos - StartPos).z / (EndPos - StartPos).z);
                if (HeightMap.GetPixel(x, y).g < 0.75f) {
                    continue;
                }
                // Width ends up as blue times 200; for example, blue 0.5 gives a footprint 100
                // units wide.
                float Width = HeightMap.GetPixel(x, y).b * 40;
                Width = Width * 5;
                Pos.y = 150;

                int TypeID = Random.Range(0, Prefabs.Length);

                Count += 1;

                GameObject Go = Instantiate(Prefabs[TypeID], Pos, Quaternion.identity);
                Go.transform.localScale = new Vector3(Width, 10, Width);
                Go.transform.parent = transform;
            }
        }
        Debug.Log(Count);
    }

    void Update() {
        // Moves the parent, and with it every spawned cloud, 100 units per second toward -z.
        transform.position += Vector3.back * Time.deltaTime * 100;
    }
}
