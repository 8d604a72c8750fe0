/*
 * Contract that decides whether a tooltip shows and fills the given tooltip visual.
 */
namespace Game
{
	public interface IBaseTooltipFiller
	{
		bool ShouldShowTooltip();
		void FillTooltip(BaseTooltipVisual tooltipVisual);
	}
}
