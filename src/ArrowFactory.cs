public class ArrowFactory : PrefabFactory<ArrowFactory, ArrowType>
{
}
