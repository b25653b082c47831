/*
 * After each of thirty OnComplete calls, the question list must hold three consecutive row indexes
 * within the stage's rows, first to last inclusive, all tagged with that stage, for stages 0 and
 * 1.
 */
using System.Linq;
using Xunit;

public class DataTests : Play
{
	[Theory]
	[InlineData(0, 1, 10)]
	[InlineData(1, 11, 118)]
	public void EachStageReadsThreeFollowingRowsOfItsOwn(int stage, int first, int last)
	{
		Do("click mainmenu");
		StageCalulator.stageNum = stage;
		for (int draw = 0; draw < 30; draw++)
		{
			Game.listCall.OnComplete();
			int[] rows = Game.listCall.QuestionList.Select(q => int.Parse(q.index)).ToArray();
			Assert.Equal(new[] { rows[0], rows[0] + 1, rows[0] + 2 }, rows);
			Assert.InRange(rows[0], first, last - 2);
			Assert.All(Game.listCall.QuestionList, q => Assert.Equal(stage.ToString(), q.stage));
		}
	}
}
