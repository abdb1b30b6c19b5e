// Stand-in for the tk2d toolkit's sprite: a base sprite with its colour, no rendering.
public class tk2dSprite : tk2dBaseSprite
{
}
