public class BowFactory : PrefabFactory<BowFactory, BowType>
{
}
