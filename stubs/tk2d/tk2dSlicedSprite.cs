// Stand-in for 2D Toolkit's tk2dSlicedSprite: a nine-sliced sprite, used for button backgrounds
// (everything the game uses is in tk2dBaseSprite).
public class tk2dSlicedSprite : tk2dBaseSprite
{
}
