// Stand-in for Stan's Assets' SA_Singleton<T>: one shared instance of the type, kept for the life of the program.
public class SA_Singleton<T> where T : new()
{
	public static T instance = new T();
}
