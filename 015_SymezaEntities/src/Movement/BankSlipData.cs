/*
 * Holds the input fields of a bank payment slip and derives check digits, a bar code string and
 * the typed line (Ipte) from them on every read. GetSequenceBarCode joins bank, currency code,
 * maturity factor, value digits, Purse, OurNumber, DacOurNumber, agency and account. BarCode
 * inserts the Mod11 digit DacBarCode into that sequence. GetIpte re-slices the same fields into
 * three groups, each closed by a Mod10 digit. Nothing is cached, and every string passed to Mod10
 * or Mod11 must hold only digits, or Convert.ToInt32 throws.
 */
using System;

namespace Symeza.Entities.Movement
{
    public class BankSlipData
    {
        /// <summary>
        /// DBS - Digito de Auto Conferencia do Banco.
        /// </summary>
        public string BankDigit
        {
            get
            {
                return _bankDigit;
            }
            set
            {
                _bankDigit = value;
            }
        }

        /// <summary>
        /// Prefixo da Agência Mantida pelo Cliente.
        /// </summary>
        public string Agency
        {
            get
            {
                return _agency;
            }
            set
            {
                _agency = value;    
            }
        }

        /// <summary>
        /// Número do Banco.
        /// </summary>
        public string Bank
        {
            get
            {
                return _bank;
            }
            set
            {
                _bank = value;
            }
        }

        /// <summary>
        /// Número da Conta Mantida pelo Cliente.
        /// </summary>
        public string Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
            }
        }

        /// <summary>
        /// DAC - Digito Autoconferência da Agência.
        /// </summary>
        public string DacAccount
        {
            get
            {
                return _dacAccount;
            }
            set
            {
                _dacAccount = value;
            }
        }

        /// <summary>
        /// Código da Moeda.
        /// </summary>
        public int CodCoin
        {
            get
            {
                return _codCoin;
            }
            set
            {
                _codCoin = value;
            }
        }

        /// <summary>
        /// Carteira.
        /// </summary>
        public string Purse
        {
            get
            {
                return _purse;
            }
            set
            {
                _purse = value;
            }
        }

        /// <summary>
        /// Vencimento.
        /// </summary>
        public DateTime MaturityDate
        {
            get;
            set;
        }

        /// <summary>
        /// VALOR.
        /// </summary>
        public decimal BankSlipValue
        {
            get;
            set;
        }

        /// <summary>
        /// Data do Documento.
        /// </summary>
        public DateTime DateEmission
        {
            get;
            set;
        }

        /// <summary>
        /// No. do Documento.
        /// </summary>
        public string DocNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Nosso Número.
        /// </summary>
        public string OurNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Digito Verificador - DVNN.
        /// </summary>
        public string DacOurNumber
        {
            get
            {
                string seq = Agency + Account + Purse + OurNumber;

                string resp = Mod10(seq);

                return resp;
            }
        }

        /// <summary>
        /// Recibo do Sacado.
        /// </summary>
        public string BarCode
        {
            get
            {
                string seq = GetSequenceBarCode();

                // With the default field lengths and an 8-digit OurNumber, the sequence has 43
                // characters, so the result has 44. The first four characters are bank plus
                // CodCoin. A sequence shorter than 43 makes Substring throw.
                string part1 = seq.Substring(0, 4);
                string part2 = seq.Substring(4, 39);

                string resp = part1 + DacBarCode + part2;

                return resp;
            }
        }

        /// <summary>
        /// Digitado - IPTE.
        /// </summary>
        public string Ipte
        {
            get
            {
                return GetIpte();
            }
        }

        /// <summary>
        /// Fator vencimento - 22/02/2010 = 4521.
        /// </summary>
        public string MaturityFactor
        {
            get
            {
                // TimeSpan.Days drops any part day and is negative for dates before the base date;
                // BarCode's fixed offsets assume a four-digit result.
                TimeSpan ti = this.MaturityDate.Subtract(new DateTime(1997, 10, 7));

                return ti.Days.ToString();
            }
        }

        /// <summary>
        /// Digito Verificador - DVBC.
        /// </summary>
        public string DacBarCode
        {
            get
            {
                return Mod11(GetSequenceBarCode(), 9);
            }
        }

        /// <summary>
        /// Weights the digits from right to left as 2, 1, 2, 1…, adds the two digits of any product
        /// above 9, and returns the amount that lifts the sum to a multiple of ten. For "79":
        /// 9×2=18 becomes 9, plus 7×1=7 gives 16, so the digit is 4.
        /// </summary>
        private string Mod10(string seq)
        {
            int dv, resto = 0, peso = 2;

            for (int i = seq.Length; i > 0; i--)
            {
                int soma = Convert.ToInt32(Mid(seq, i, 1)) * peso;

                if (soma > 9)
                {
                    soma = soma/10 + soma%10;
                }

                resto += soma;

                if(peso == 2)
                {
                    peso = 1;
                }else{
                    peso++;
                }
            }

            dv = (10 - (resto%10))%10;

            return dv.ToString();
        }

        /// <summary>
        /// Weights the digits from right to left as 2, 3, and so on up to b, then restarts at 2,
        /// and returns 11 minus the sum modulo 11. For "12" with b=9: 2×2+1×3=7, so the digit is 4.
        /// Remainders 0, 1 and 10 all give 1, so the result is always 1 to 9.
        /// </summary>
        private string Mod11(string seq, int b)
        {
            int dv, resto = 0, peso = 2;

            for (int i = seq.Length; i > 0; i--)
            {
                resto += Convert.ToInt32(Mid(seq, i, 1))*peso;

                if (peso == b)
                {
                    peso = 2;
                }else{
                    peso++;
                }
            }

            dv = 11 - (resto%11);

            if(dv > 9 || dv == 0 || dv == 1)
            {
                dv = 1;
            }

            return dv.ToString();
        }

        private string GetSequenceBarCode()
        {
            // The format pads the value to eight integer and two decimal digits, and stripping
            // both comma and point removes whichever decimal separator the culture uses, so 150.5
            // becomes 0000015050.
            string resp = Bank + CodCoin + MaturityFactor + BankSlipValue.ToString("00000000.00").Replace(",", "").Replace(".", "") + Purse + OurNumber + DacOurNumber + Agency + Account + DacAccount + "000";

            return resp;
        }

        /// <summary>
        /// Returns groups of 5.5, 5.6 and 5.6 digits, then DacBarCode, then the factor plus the ten
        /// value digits. This needs OurNumber of at least 8 characters, Agency of at least 4, Purse
        /// of at least 3, and Account plus DacAccount of at least 6.
        /// </summary>
        private string GetIpte()
        {
            string resp, 
                   part1, part2, part3, part4, part5, part6, part7, part8, part9;

            try
            {
                part1 = OurNumber.Substring(0, 2);
                part2 = Mod10(Bank + CodCoin + Purse + part1).ToString();
                part3 = OurNumber.Substring(2, 6);
                part4 = string.Format(" {0} ", DacBarCode);
                part5 = BankSlipValue.ToString("f").Replace(",", "").Replace(".", "");
                part6 = string.Empty;
                part7 = string.Empty;
                part8 = string.Empty;
                part9 = string.Empty;

                part6 = string.Format("{0}{1}{2}.", Bank, CodCoin, Purse.Substring(0, 1));
                part6 += string.Format("{0}{1}{2} ", Purse.Substring(1, 2), part1, part2);

                part5 = BankSlipValue.ToString("00000000.00").Replace(",", "").Replace(".", "");
                part9 = MaturityFactor + part5;

                //Linha 2
                string resIpteP07A = Agency.Substring(0, 3);

                string resIpteP27B = Mod10(part3 + DacOurNumber + resIpteP07A).ToString();

                part7 = string.Format("{0}.", part3.Substring(0, 5));
                part7 += string.Format("{0}{1}{2}{3} ", part3.Substring(5, 1), DacOurNumber, resIpteP07A, resIpteP27B);

                //Linha 3
                string resIpteP08A = Agency.Substring(3, 1);
                string resIpteP08B = Account + DacAccount;
                string resIpteP08C = Mod10(resIpteP08A + resIpteP08B + "000").ToString();

                part8 = string.Format("{0}{1}.{2}{3}{4}", resIpteP08A, resIpteP08B.Substring(0, 4), resIpteP08B.Substring(4, 2), "000", resIpteP08C);

                resp = part6 + part7 + part8 + part4 + part9;
            }
            catch (Exception err)
            {
                throw new Exception("Error to format IPTE.", err);
            }

            return resp;
        }

        /// <summary>
        /// One-based substring: Mid(s, i, 1) returns the i-th character, so the loops that count i
        /// down from Length read right to left.
        /// </summary>
        private string Mid(string value, int start, int quant)
        {
            string resp = value.Substring(start - 1, quant);

            return resp;
        }

        /// <summary>
        /// Starting values that stay in place until the setters replace them.
        /// </summary>
        private string _agency = "0480";
        private string _bank = "341";
        private string _account = "50048";
        private string _dacAccount = "7";
        private int _codCoin = 9;
        private string _bankDigit = "7";
        private string _purse = "109";
    }
}
