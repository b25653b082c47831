using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
	[Fact]
	public void EndlessRoundScoresAFormedWord()
	{
		StartRound();
		Do("wait 8");
		GridManager row = Object.FindObjectOfType<GridManager>();
		Assert.Equal(StageCalulator.preCounter, 0);
		Assert.Contains(row.Word, Object.FindObjectOfType<ListCall>().QuestionList.Select(q => q.word));
		TapAt(row.transform.GetChild(row.Word.Length - 1).gameObject);
		Do("wait 1");
		Assert.Equal(row.Word.Length - 1, row.WordOnGrid.Length);
	}
}
