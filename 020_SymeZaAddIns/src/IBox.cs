/*
 * Declares start-up state shared by boxes: whether they are started or corrupted, Iniciar, and an
 * AoIniciar event.
 */
using System;

namespace SymeZa.AddIns
{
    internal interface IBox
    {
        bool EstaCorrompido
        {
            get;
        }

        bool EstaIniciado
        {
            get;
        }

        void Iniciar();

        event EventHandler AoIniciar;
    }
}
