/*
 * Holds one entry of text in several languages under a fixed id. Each language code has its own
 * string property, and these plain get/set pairs do no checking or conversion. Every language
 * value stays null until it is assigned. The id is set once by the constructor and cannot be
 * changed afterwards, because its setter is private.
 */
namespace PEOfficeAddIn.Util.Install
{
    public class MultiLangItem
    {
        /// <summary>
        /// This field backs Id and is written only through that property's private setter.
        /// </summary>
        private string _id;
        /// <summary>
        /// These fields back the language properties one to one, for example _eng backs ENG and
        /// _kor backs KOR.
        /// </summary>
        private string _eng;
        private string _chs;
        private string _nld;
        private string _fra;
        private string _deu;
        private string _ita;
        private string _jpn;
        private string _ptg;
        private string _esp;
        private string _rus;
        private string _kor;

        public string Id

        {

            get

            {

                return _id;

            }
            // Because this setter is private, only code inside this class can change the id, and
            // in this class only the constructor does.
            private set
            {

                this._id = value;

            }

        }

        /// <summary>
        /// The language properties accept any value, including null and the empty string, and store
        /// it unchanged.
        /// </summary>
        public string ENG
        {
            get
            {
                return this._eng;
            }
            set
            {
                this._eng = value;
            }

        }

        public string CHS
        {
            get
            {
                return this._chs;
            }
            set
            {
                this._chs = value;
            }
        }

        public string NLD
        {
            get
            {
                return this._nld;
            }
            set
            {
                this._nld = value;
            }
        }
        public string FRA
        {
            get
            {
                return this._fra;
            }
            set
            {
                this._fra = value;
            }
        }

        public string DEU
        {
            get
            {
                return this._deu;
            }
            set
            {
                this._deu = value;
            }
        }

        public string ITA
        {
            get
            {
                return this._ita;
            }
            set
            {
                this._ita = value;
            }
        }

        public string JPN
        {
            get
            {
                return this._jpn;
            }
            set
            {
                this._jpn = value;
            }
        }

        public string PTG
        {
            get
            {
                return this._ptg;
            }
            set
            {
                this._ptg = value;
            }
        }
        public string ESP
        {
            get
            {
                return this._esp;
            }
            set
            {
                this._esp = value;
            }
        }
        public string RUS
        {
            get
            {
                return this._rus;
            }
            set
            {
                this._rus = value;
            }
        }
        public string KOR
        {
            get
            {
                return this._kor;
            }
            set
            {
                this._kor = value;
            }
        }

        /// <summary>
        /// The id is passed through as given, with no check for null or empty values, and all
        /// language properties start out null.
        /// </summary>
        public MultiLangItem(string id)
        {
            Id = id;
        }

    }
}
