public class Neighbours
{
    public bool North, East, South, West;

    public Direction getRandomFreeAdjacentDirection() { return Direction.None; }
}
