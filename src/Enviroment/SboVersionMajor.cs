// ReSharper disable once CheckNamespace
namespace SBO.Enviroment
{
	/// <summary>
	/// The client's major versions, oldest first, as SboVersion.Major groups the raw version number.
	/// </summary>
	public enum SboVersionMajor
	{
		Unknown,
		Sbo2004A,
		Sbo2004B,
		Sbo2004C,
		Sbo2005ASp0,
		Sbo2005ASp1,
		Sbo2005B,
		Sbo2007A,
		Sbo2007ASp1,
		Sbo2007B,
		Sbo88,
		Sbo881,
		Sbo882,
		Sbo882Hana,
		Sbo90,
		Sbo90Hana,
		Sbo90Unified,
		Sbo91Unified,
		Sbo92Unified,
		Sbo93,
		Sbo10
	}
}
