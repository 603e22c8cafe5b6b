
/*
 * Builds the colour tables that the button-drawing methods paint with. Each method converts groups
 * of four colours with GetColorS and passes them to CreateRoundColor with the row height, 1 and
 * 0.5, storing one array per state and a border colour beside them. Group and tool buttons get
 * normal, hover, selected and selected-hover arrays, while page buttons get only normal and hover.
 * The arrays are built from the height read at call time, so these methods have to run before
 * drawing and again after that height changes.
 */
namespace TDDrawUser
{
	/// <summary>
	/// 颜色类
	/// </summary>
	public partial class TDImageGroupControl : TDScrollControl
	{
		/// <summary>
		/// 生成目录按键颜色
		/// </summary>
		protected void MakeGroupColor()
		{
			// i, j, k and l are reused for every state; each set of four is consumed by the
			// CreateRoundColor call that follows it before being overwritten.
			uint i, j, k, l;

			i = 0xFFF0F4FF;
			j = 0xFFF8FCFF;
			k = 0xFFF4F8FF;
			l = 0xFFE0E4FF;
			MyGroupColorArray = CreateRoundColor(MyGroupHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));
			// One border colour serves both the normal and hover group states, because
			// DrawGroupButton reads no separate hover border.
			MyGroupBorderColor = 0xFFEAF0FF;
			i = 0xFFF2F6FF;
			j = 0xFFFFFFFF;
			k = 0xFFF8FCFF;
			l = 0xFFE0EAFF;
			MyGroupHoverColorArray = CreateRoundColor(MyGroupHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));
			i = 0xFFE0E8F0;
			j = 0xFFF0F0FF;
			k = 0xFFE0E8F0;
			l = 0xFFD8E4F0;
			MyGroupSelectColorArray = CreateRoundColor(MyGroupHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));
			MyGroupSelectBorderColor = 0xFFD8E4F0;
			i = 0xFFE0E8FF;
			j = 0xFFF4F8FF;
			k = 0xFFE8F0FF;
			l = 0xFFD0DAFF;
			MyGroupSelectHoverColorArray = CreateRoundColor(MyGroupHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));
		}
		/// <summary>
		/// 生成按键颜色
		/// </summary>
		protected void MakeToolColor()
		{
			uint i, j, k, l;

			i = 0xFFF4F4F4;
			j = 0xFFFFFFFF;
			k = 0xFFF8F8F8;
			l = 0xFFEAEAEA;
			MyToolColorArray = CreateRoundColor(MyToolHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));

			MyToolBorderColor = 0xFFF0F0F0;
			i = 0xFFF0F0F0;
			j = 0xFFFFFFFF;
			k = 0xFFFAFAFA;
			l = 0xFFD8D8D8;
			MyToolHoverColorArray = CreateRoundColor(MyToolHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));

			i = 0xFFE8E8E8;
			j = 0xFFF0F0F0;
			k = 0xFFEAEAEA;
			l = 0xFFD8D8D8;
			MyToolSelectColorArray = CreateRoundColor(MyToolHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));

			MyToolSelectBorderColor = 0xFFD8D8D8;
			i = 0xFFE8E8E8;
			j = 0xFFF4F4F4;
			k = 0xFFF0F0F0;
			l = 0xFFD8D8D8;
			MyToolSelectHoverColorArray = CreateRoundColor(MyToolHeight, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));
		}
		/// <summary>
		/// 生成分页按键颜色
		/// </summary>
		protected void MakePageColor()
		{
			uint i, j, k, l;

			i = 0xFFC0FFC8;
			j = 0xFFF0FFF8;
			k = 0xFFE0FFE8;
			l = 0xFFA0F0A8;
			// Page buttons are keyed to MyPageButtonSize.Height and have only these two arrays,
			// matching the two branches of DrawPageButton.
			MyPageColorArray = CreateRoundColor(MyPageButtonSize.Height, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));
			MyPageBorderColor = 0xFFB0FFB8;

			// The shadow colour is used by the alpha fill and line calls in both states of
			// DrawPageButton.
			MyPageShadowColor = 0x20000000;

			i = 0xFFC0F0C8;
			j = 0xFFFFFFFF;
			k = 0xFFE8FFF0;
			l = 0xFFA0E0A8;
			MyPageHoverColorArray = CreateRoundColor(MyPageButtonSize.Height, 1, 0.5, GetColorS(i), GetColorS(j), GetColorS(k), GetColorS(l));
		}
	}
}
