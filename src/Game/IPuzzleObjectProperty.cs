namespace Game
{

}
