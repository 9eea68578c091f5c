namespace CommissioningPJEZ.HomePage
{
    /// <summary>
    /// Gestione evento su selezione di un elemento
    /// </summary>
    /// <param name="model"></param>
//    public delegate void OnSelectedDelegate(string model);
}
