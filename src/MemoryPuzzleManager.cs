/*
 * A self-contained memory puzzle built from primitives. LaunchPuzzle divides the object's scale
 * into a grid and deals each hidden image twice into a shuffled contents array. For each slot it
 * creates a panel holding a clickable cube, a back quad and an image quad facing the other way.
 * Update raycasts mouse clicks to panels and flips up to two. A match disables both panels'
 * colliders, counts toward pairs and raises the static events OnHit and then OnSolved. A mismatch
 * flips both back after 1 s through reflip.
 */
using UnityEngine;

public class MemoryPuzzleManager : MonoBehaviour
{

    public delegate void SolveAction();
    /// <summary>
    /// Static events are shared by all instances, so subscribers hear solves from any puzzle.
    /// </summary>
    public static event SolveAction OnSolved;

    public delegate void HitAction();
    public static event HitAction OnHit;



    public bool Active;
    public int PuzzleColumns;
    public int PuzzleRows;
    public Sprite BackImage;
    public Texture2D[] HiddenImages;

    GameObject panels;
    int[] contents;
    MemoryPuzzlePanel[] flopPanels;
    int flop;
    int pairs;
    int solved;


    public void LaunchPuzzle()
    {
        GetComponent<Renderer>().enabled = false;
        flopPanels = new MemoryPuzzlePanel[2];
        // Cell size comes from the scale before it is reset. A scale of 8 across 4 columns gives
        // width 2. After the reset, child sizes are absolute.
        float width = transform.localScale.x / PuzzleColumns;
        float height = transform.localScale.y / PuzzleRows;

        transform.localScale = Vector3.one;
        // Slots are laid out by PuzzleColumns, so PuzzleColumns × PuzzleRows should equal twice
        // the number of images for the grid to fill exactly.
        pairs = HiddenImages.Length;
        contents = new int[pairs * 2];
        int[] tmpPairs = new int[pairs];
        for (int i = 0; i < pairs * 2; i++)
        {
            bool done = false;
            do
            {

                int id = Random.Range(0, pairs);
                // With && binding tighter than ||, a drawn id is accepted when it still has fewer
                // than two uses and differs from the previous slot. The adjacency rule is waived
                // for the first and last slots. Only the final two slots can share an image, and a
                // stuck draw cannot happen because a lone remaining id equal to the previous one
                // can only occur at the last slot.
                if (i == 0 || (i == pairs * 2 - 1 || id != contents[i - 1]) && tmpPairs[id] < 2)
                {
                    tmpPairs[id]++;
                    done = true;
                    contents[i] = id;
                }


            } while (!done);
        }


        for (int i = 0; i < pairs * 2; i++)
        {
            GameObject go = new GameObject("panel-" + i);
            go.transform.SetParent(this.transform);
            go.transform.localScale = Vector3.one;
            // Slots fill row by row from the top left. With 4 columns of width 2, slot 0 is at x =
            // -3, and slot 5 is at x = -1 on the second row.
            go.transform.localPosition = new Vector3(-0.5f * PuzzleColumns * width + width * ((i) % PuzzleColumns + 0.5f), 0.5f * PuzzleRows * height - height * ((i) / PuzzleColumns + 0.5f), 0);
            MemoryPuzzlePanel p = go.AddComponent<MemoryPuzzlePanel>();
            p.Content = contents[i];
            GameObject front = GameObject.CreatePrimitive(PrimitiveType.Cube);
            front.transform.SetParent(go.transform);



            front.transform.localScale = new Vector3(width * 0.95f, height * 0.95f, 0.1f);
            front.transform.localPosition = Vector3.zero;
            GameObject back = GameObject.CreatePrimitive(PrimitiveType.Quad);
            back.transform.SetParent(go.transform);
            // The quads' colliders are disabled so that raycasts only hit the cube, whose parent
            // is the panel.
            back.GetComponent<Collider>().enabled = false;
            back.name = "Back";
            // The back sits just in front of the cube. The image sits behind it, turned 180°, and
            // shows once the panel rotates.
            back.transform.localPosition = new Vector3(0, 0, -0.1001f);
            back.transform.localScale = new Vector3(width * 0.95f, height * 0.95f, 1);
            if (BackImage)
            {
                back.GetComponent<Renderer>().material.mainTexture = BackImage.texture;
            }
            GameObject hidden = GameObject.CreatePrimitive(PrimitiveType.Quad);
            hidden.transform.SetParent(go.transform);
            hidden.GetComponent<Collider>().enabled = false;
            hidden.name = "Image";
            hidden.transform.localPosition = new Vector3(0, 0, 0.1001f);
            hidden.transform.eulerAngles = new Vector3(0f, 180f, 0);
            hidden.transform.localScale = new Vector3(width * 0.95f, height * 0.95f, 1);
            hidden.GetComponent<Renderer>().material.mainTexture = HiddenImages[contents[i]];
        }
        Active = true;
    }

    void Update()
    {
        // flop reaching 2 blocks clicks until the pair is settled.
        if (Active && flop < 2 && Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                MemoryPuzzlePanel m = hit.transform.parent.GetComponent<MemoryPuzzlePanel>();
                if (m)
                {
                    // Clicking the already-flipped first panel again does not count as the second
                    // pick.
                    if (flop != 1 || m != flopPanels[0])
                    {
                        m.Flip();
                        flopPanels[flop] = m;
                        flop++;

                        if (flop == 2)
                        {
                            if (flopPanels[0].Content == flopPanels[1].Content)
                            {
                                // A matched pair stays face up: its cubes take no more taps.
                                flopPanels[0].GetComponentInChildren<Collider>().enabled = false;
                                flopPanels[1].GetComponentInChildren<Collider>().enabled = false;
                                solved++;
                                if (OnHit != null)
                                {
                                    OnHit();
                                }
                                // After the last pair, flop stays at 2, so all further clicks are
                                // ignored.
                                if (solved == pairs)
                                {
                                    if (OnSolved != null)
                                    {
                                        OnSolved();
                                    }
                                }
                                else
                                {
                                    flop = 0;
                                }
                            }
                            else
                            {
                                // Both panels stay visible for 1 s before reflip turns them back
                                // and reopens input.
                                Invoke("reflip", 1);
                            }
                        }
                    }

                }
            }
        }
    }

    void reflip()
    {
        flopPanels[0].Flip();
        flopPanels[1].Flip();
        flop = 0;
    }
}
