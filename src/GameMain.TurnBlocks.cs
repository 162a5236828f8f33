using UnityEngine;
using System.Collections;

public partial class GameMain {
	
	/// <summary>
	/// With turn 1 every block is first turned to its direction (the axe passes 0). Then the groups
	/// Finder finds are marked, fade, shrink and go, the score label counts up from oldScore, the
	/// field is checked for a free 2 × 2 spot and dragging is unlocked.
	/// </summary>
	public IEnumerator TurnBlocks(int turn){
		if(turn == 1){
			foreach(BlockClass locBlock in block){
				if(locBlock.BlockGetObject() != null){
					locBlock.BlockGetObject().ftAnimationTurnBlock(locBlock.BlockGetDirection());
				}
			}
		}
		
		Finder();
		// Only a new field's first scan goes unscored.
		firstScore = false;
		// Finder refills tempBlocks on the next drop, so this call keeps its own list.
		ArrayList locBlocks = new ArrayList(tempBlocks);
		foreach(GameObject locBlock in locBlocks){
			locBlock.ftAnimationClearBlock();
		}
		
		if(locBlocks.Count > 0){
			yield return new WaitForSeconds(0.7f);
			foreach(GameObject locBlock in locBlocks){
				if(locBlock != null){
					locBlock.GetComponent<ExTweenAlpha>().duration = 1;
					locBlock.GetComponent<ExTweenAlpha>().Play(true);
					locBlock.GetComponent<ExTweenScale>().Play(true);
					Destroy(locBlock, 1f);
				}
			}
			StartCoroutine(AdditionalScore(oldScore, mainScore));
		}
		
		StartCoroutine(Find4Free());
		dontPush = false;
	}
}
