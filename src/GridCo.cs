/*
 * Sets up a grid cell's three sprite masks. For a GridType.水池 cell, each mask is enabled with
 * front and back sorting orders taken from the cell position; for any other type, all three are
 * disabled. Init needs grid and its gridConf to be set first.
 */
using UnityEngine;

public class GridCo : MonoBehaviour
{
    public Grid grid;
    public GameObject gridMesh;
    public GameObject mask;
    public GameObject maskTemp;
    public GameObject maskBullet;
    public GameObject redBottom;
    public GameObject greenBottom;
    
    public void Init()
    {
        if (grid.gridConf.gridType == GridType.水池)
        {
            mask.SetActive(true);
            float f = 1.1f;
            // At pos (0, 0) the main mask spans from back -200 to front 660. maskTemp and
            // maskBullet use y only, so they span from -90 to 650.
            mask.GetComponent<SpriteMask>().frontSortingOrder = ChangeSort(grid.pos.x - f, grid.pos.y - f);
            mask.GetComponent<SpriteMask>().backSortingOrder = ChangeSort(grid.pos.x + f, grid.pos.y) - 90;
            maskTemp.SetActive(true);
            maskTemp.GetComponent<SpriteMask>().frontSortingOrder = ChangeSortOnlyY(grid.pos.x - f, grid.pos.y - f) + 100;
            maskTemp.GetComponent<SpriteMask>().backSortingOrder = ChangeSortOnlyY(grid.pos.x + f, grid.pos.y) - 90;
            maskBullet.SetActive(true);
            maskBullet.GetComponent<SpriteMask>().frontSortingOrder =
                ChangeSortOnlyY(grid.pos.x - f, grid.pos.y - f) + 100;
            maskBullet.GetComponent<SpriteMask>().backSortingOrder = ChangeSortOnlyY(grid.pos.x + f, grid.pos.y) - 90;
        }
        else
        {
            mask.SetActive(false);
            maskTemp.SetActive(false);
            maskBullet.SetActive(false);
        }
    }
    
    /// <summary>
    /// Lower and further-left positions get higher orders, with y weighted five times x; the int
    /// cast truncates toward zero.
    /// </summary>
    public int ChangeSort(float x, float y)
    {
        return (int)(-(y * 500f) - (x * 100f));
    }
    
    public int ChangeSortOnlyY(float x, float y)
    {
        return (int)(-(y * 500f));
    }
}
