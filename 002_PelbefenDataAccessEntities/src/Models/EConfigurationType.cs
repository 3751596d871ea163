namespace Pelbefen.DataAccess.Entities.Models;

/// Permitted configuration value data types.
public enum EConfigurationType
{
	/// The configuration value type is not defined.
	None = 0,

	/// The configuration value can be stored as a char.
	Char = 1000,

	/// The configuration value can be stored as a string.
	String = 1050,

	/// The configuration value can be stored as a UUID string.
	UUID = 1090,

	/// The configuration value can be stored as a 64-bit unsigned integer.
	UInt64 = 2000,

	/// The configuration value can be stored as a 32-bit unsigned integer.
	UInt32 = 2050,

	/// The configuration value can be stored as an 8-bit unsigned integer.
	UInt8 = 2090,

	/// The configuration value can be stored as a 64-bit integer.
	Int64 = 3000,

	/// The configuration value can be stored as a 32-bit integer.
	Int32 = 3050,

	/// The configuration value can be stored as an 8-bit integer.
	Int8 = 3090,

	/// The configuration value can be stored as a 64-bit floating-point value.
	Double = 4000,

	/// The configuration value can be stored as a 32-bit floating-point value.
	Float = 4050,

	/// The configuration can be stored as a decimal value.
	Decimal = 4090,

	/// The configuration can be stored as a boolean value (True or False).
	Bool = 5000,

	/// The configuration can be stored as a DateTime value.
	DateTime = 5500
}
