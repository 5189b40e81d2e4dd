/*
 * Holds the shared lists of cells, flowers and people, and runs the level loop. Awake collects
 * every cell, builds a level with one hole and up to two flowers, then gathers the spawned
 * flowers. A click on a cell calls Swap, which trades places with a nearby hole, spends a move and
 * steps every flower. Update shows the score and moves, ends the game at zero moves, and starts a
 * new level once no flower is left.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class gameManager : MonoBehaviour
{
    public List<flower> allFlowers = new List<flower>();
    public gridCell theClickedOne;
    public List<hooman> allHoomansInScene = new List<hooman>();
    public List<gridCell> allGridInScene = new List<gridCell>();
    public int MovesLeft;
    public int score;
    public TextMeshProUGUI movesLeftText;
    public List<flower> plants;
    public TextMeshProUGUI scoreText;
    public masožravka maso;


    public void Awake()
    {
        allGridInScene = FindObjectsByType<gridCell>(FindObjectsSortMode.None).ToList();
        generateLevel();
        // This must come after generateLevel, because the flowers it instantiates only exist from
        // then on.
        allFlowers = FindObjectsByType<flower>(FindObjectsSortMode.None).ToList();
        MovesLeft = 3;
    }


    public void Swap(gridCell cell)
    {   
        foreach (var item in allGridInScene)
        {
            // Every hole within 2 units, other than the clicked cell, swaps, costs a move and moves all
            // flowers once.
            if (Vector2.Distance(cell.transform.position,item.transform.position)<=2 && item.IamHole && item != cell)
            {
                // swaps objects positions
                Vector2 temp = cell.transform.position;
                // For example, a clicked cell at (0,0) and a hole at (2,0) are 2 apart, so they
                // swap; a hole at (2,2) is about 2.83 away and stays put.
                cell.transform.position = item.transform.position;
                item.transform.position = temp;
                MovesLeft--;
                foreach (var flower in allFlowers)
                {
                    flower.move();
                }
            }
        }
    }

    public void generateLevel()
    {
        allFlowers.Clear();
        // The integer Range excludes its upper bound, so this is a valid index; with no cells it
        // gives 0 and the loops below do nothing.
        int holeIndex = UnityEngine.Random.Range(0, allGridInScene.Count);
        foreach (var item in allGridInScene)
        {
            item.IamHole = false;
            // no flower is left from the last level
            item.IamFlowered = false;
            if (allGridInScene.IndexOf(item) == holeIndex)
            {
                item.IamHole = true;
            }
            

        }

        int flowerIndex1 = UnityEngine.Random.Range(0, allGridInScene.Count);
        int flowerIndex2 = UnityEngine.Random.Range(0, allGridInScene.Count);
        // One prefab is chosen per level, so both flowers are the same kind; the two indices may
        // coincide or land on the hole, leaving one flower or none.
        int plant = UnityEngine.Random.Range(0, plants.Count);
        foreach (var item in allGridInScene)
        {
            if(allGridInScene.IndexOf(item) == flowerIndex1 && item.IamHole == false && item.IamFlowered == false)
            {
                Instantiate(plants[plant], item.transform.position, item.transform.rotation);
                item.IamFlowered = true;
            }
            if (allGridInScene.IndexOf(item) == flowerIndex2 && item.IamHole == false && item.IamFlowered == false)
            {
                Instantiate(plants[plant], item.transform.position, item.transform.rotation);
                item.IamFlowered = true;
            }
        }
    }


    public void Update()
    {
        scoreText.text = score.ToString();
        movesLeftText.text = MovesLeft.ToString();
        if (MovesLeft==0)
        {
            SceneManager.LoadScene("game over");
        }
        if (allFlowers.Count==0)
        {
            score++;
            generateLevel();
            // The list was cleared in generateLevel and is refilled here from the newly
            // instantiated flowers.
            allFlowers = FindObjectsByType<flower>(FindObjectsSortMode.None).ToList();
            maso.tleskyTlesky();
        }
    }
}
