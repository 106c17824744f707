/*
 * Keeps a factory, a stack of ready objects and a batch size for each name. A full batch is built
 * when a pool is created, and another full batch is built whenever pop finds that name's stack
 * empty. The pool only grows, and push stacks an object back without checking it.
 */
using System;
using System.Collections.Generic;
public class EffectPool<T> where T : class {
    public delegate T Func();
    private Dictionary<string, Func> create_fn = new Dictionary<string, Func>();

    public Dictionary<string, Stack<T>> objects_map = new Dictionary<string, Stack<T>>();
    public Dictionary<string, short> objects_map_count = new Dictionary<string, short>();
    public void CreateObjectPool(short count, string name,Func fn)
    {
		create_fn[name] = fn;
        Stack<T> n = new Stack<T>(count);
		// Add throws if the name is already registered.
		objects_map.Add(name, n);
		objects_map_count.Add(name, count);

        allocate(name);
    }
	private void allocate(string name)
	{
      for (int i = 0; i < objects_map_count[name]; ++i)
        objects_map[name].Push(create_fn[name]());
	}	
    public T pop(string name)
    {
		if (objects_map[name].Count <= 0)
		{
			allocate (name);
		}
      return objects_map[name].Pop();
    }
	
    public void push(T obj, string name)
    {
      objects_map[name].Push(obj);
    }
}
