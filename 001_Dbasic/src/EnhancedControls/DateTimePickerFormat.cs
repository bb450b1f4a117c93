/*
 * Enumeration with two values, Long (0) and Short (1).
 */
namespace Dbasic.EnhancedControls
{
	public enum DateTimePickerFormat
	{
		Long,
		Short
	}
}
