/*
 * Two log categories valued 1 and 2; zero has no name.
 */
namespace SBO.Logging
{
	public enum ExtendedLogCategory
	{
		Startup = 1,
		BusinessLogic = 2,
	}
}
