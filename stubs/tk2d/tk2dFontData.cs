// Stand-in for 2D Toolkit's tk2dFontData: a font asset. The game only refers to it (Languages
// keeps one per language), so it holds nothing.
public class tk2dFontData
{
}
