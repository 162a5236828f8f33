/*
 * Plays a sprite-sheet animation by stepping the material's main texture offset through grid cells
 * in a coroutine, which StartAnimation launches and StopAnimation halts.
 */
using UnityEngine;
using System.Collections;

public class AnimationUV : MonoBehaviour
{
    public int colCount = 4;
    public int rowCount = 4;
    public int rowNumber; 
    public int colNumber; 

    public int totalCells = 4;
    public int fps = 10;
    public Vector2 offset;
    public Vector2 size;
    public bool loopAnimation=true; 
    void StartAnimation()
    {
        StartCoroutine(SetSpriteAnimation());
    }
    void StopAnimation()
    {
        StopAllCoroutines();
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.25f,0.25f));
    }
    // Splits the texture into a grid and renders that section onto a game object
    IEnumerator SetSpriteAnimation()
    {
        int index = 0;
            
        Material myMaterial = GetComponent<Renderer>().material;

        while (true)
        {
            // Index comes from game time, so at fps 10 and Time.time 2.35 it is 23, and 23 % 4
            // gives cell 3.
            index = (int)(Time.time * fps );
            index = index % totalCells;

            // Split image into X and Y number
            float u = index % colCount;
            float v = (index / colCount);
            // Y counts down from the top, so size.y 0.25 and row 0 give 0.75.
            offset = new Vector2((u + colNumber) * size.x, 1.0f - size.y - (v+rowNumber) * size.y);
            myMaterial.SetTextureOffset("_MainTex", offset);
            yield return new WaitForSeconds(0.02f);
            // Checked after the wait, so the last cell stays shown.
            if (!loopAnimation && index == totalCells - 1)
                yield break;
        }
    }
}
