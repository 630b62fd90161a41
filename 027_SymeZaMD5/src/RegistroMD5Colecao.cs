using System;
using System.Collections;

namespace SymeZa.MD5
{
    [Serializable]
    public class RegistroMD5Colecao : CollectionBase
    {        
        public IRegistroMD5 this[int index] { get { return (IRegistroMD5)List[index]; } }
    
        public RegistroMD5Colecao()
        {
        }

        public void Add(IRegistroMD5 md5)
        {
            if (md5 == null) { return; }
            if (List.Contains(md5)) { return; }
            List.Add(md5);
        }
        public void Remove(IRegistroMD5 md5)
        {
            List.Remove(md5);                                    
        }
        public void Remove(int index)
        {
            List.RemoveAt(index);                        
        }

        public void Clear()
        {
            List.Clear();
        }
    }
}
