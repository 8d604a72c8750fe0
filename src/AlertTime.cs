/*
 * Alert repetition choices: single, double, triple or repeated.
 */
namespace Game
{
	public enum AlertTime
	{
		singleAlert, doubleAlert, tripleAlert, repeatAlert
	}
}
