namespace OLib
{
}
