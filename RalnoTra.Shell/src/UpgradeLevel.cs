/*
 * Upgrade levels numbered 0 to 2: none, view engine, or shell.
 */
using System.ComponentModel.DataAnnotations;

namespace RalnoTra.Shell
{
    public enum UpgradeLevel
    {
		None=0,
		UpgradeViewEngine=1,
		UpgradeShell = 2
	}
}
