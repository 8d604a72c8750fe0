/*
 * Lists the distinct actions a worker can carry out, idle included.
 */
namespace Game
{
	public enum WorkerAction { idle, use, demolish, build1Mat, build2Mat, mine, pickFirst, pickSecond, pickToUse, deliver, refine1Mat, refine2Mat }
}
