// PIC device families: dsPIC30F writes program memory in rows of 32 words, the others in 512.
internal enum eFamily
{
	dsPIC30F,
	dsPIC33F,
	PIC24H,
	PIC24F
}
