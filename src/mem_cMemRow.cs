using System.Runtime.InteropServices;

// One memory row, filled by Module1.InitializeMemRow at byte offsets up to 2075.
[StructLayout(LayoutKind.Sequential, Size = 2076)]
internal struct mem_cMemRow
{
	internal enum eType
	{
		ProgramMemory,
		EEPROM,
		Configuration
	}
}
