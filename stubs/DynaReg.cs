// Stand-in for the licence-code generator, which is not part of this program. It generates no
// code: it answers null, which no entered code equals, so registration always fails and the
// 15-day trial stays in force.
namespace WelraTor.RiskShield.Pocket.Util
{
	public class DynaReg
	{
		private DynaReg() {}

		public static string GenCode(string owner, string script)
		{
			return null;
		}
	}
}
