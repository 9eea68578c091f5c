using System;
namespace CommissioningIR33
{
    /// <summary>
    /// Estructura para almacenar el listado de setups
    /// </summary>
    public class Setup : VarArray
    {
        /// <summary>
        /// Esta erasable - si o no
        /// </summary>
        private bool erasable = true;
        /// <summary>
        /// Lista de parametros completa - si no solo de los desviados del fabrica
        /// </summary>
        private bool fullList = false;
        /// <summary>
        /// Nombre del setup
        /// </summary>
        private string name = "";
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Nombre del setup</param>
        public Setup(string name)
        {
            this.name = name;
        }
        /// <summary>
        /// Atributo booleano que indica que el setup es borrable o no
        /// </summary>
        public bool Erasable
        {
            get { return erasable; }
            set { erasable = value; }
        }
        /// <summary>
        /// Nombre del Setup
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Getbasicinfo muestra el listado completo
        /// </summary>
        public bool FullList
        {
            get { return fullList; }
            set { fullList = value; }
        }
        /// <summary>
        /// Mover una variable de un Setup a otro
        /// </summary>
        /// <param name="varName">nombre de la variable</param>
        /// <param name="source">Setup origen</param>
        /// <param name="dest">SEtup destino</param>
        public static void MoveVar(string varName, Setup source, Setup dest)
        {
            // Clone keeps the source and destination from sharing one object. If the variable is
            // missing in the source, GetVardata returns null and Clone throws. If the destination
            // already has it, AddVariable leaves it as is, but the variable is still removed from
            // the source.
            dest.AddVariable(source.GetVardata(varName).Clone());
            source.RemoveVariable(varName );
        }
        /// <summary>
        /// copiar una variable de un setup a otro
        /// </summary>
        /// <param name="varName">nombre de la variable</param>
        /// <param name="source">setup origen</param>
        /// <param name="dest">setup destino</param>
        public static void CopyVar(string varName, Setup source, Setup dest)
        {
            // Throws if the source lacks the variable; a duplicate in the destination is left
            // unchanged.
            dest.AddVariable(source.GetVardata(varName).Clone());
        }
        #region static
        /// <summary>
        /// Hides the base method on Setup, but a call made through VarArray still reaches the base
        /// version.
        /// </summary>
        private new static void GetFromVarManager(CommissioningCommon.IVarManager varManager, VarArray vars, bool read, bool write)
        {
            throw new Exception("ERROR - DO NOT USE GetFromVarManager in Setups. Because after that, setup will contains all variables and this is not good");
        }
        #endregion
    }
}
