/// <summary>
/// The halves of a node an area lies in; a corner is one horizontal and one vertical half.
/// </summary>
[System.Flags]
public enum Quadrant
{
	OHGAPDJAADA = 0,
	CHOFHBJHEGP = 1,
	ALKPDOKAOOL = 2,
	LMLBKOCBNOH = 4,
	CAKPGLEFCBJ = 8,
	MJOBJHEMMKF = ALKPDOKAOOL | LMLBKOCBNOH,
	KHDOGMHFHNK = CHOFHBJHEGP | LMLBKOCBNOH,
	OFHCNJFNKIN = ALKPDOKAOOL | CAKPGLEFCBJ,
	EHFABJEICHE = CHOFHBJHEGP | CAKPGLEFCBJ
}
