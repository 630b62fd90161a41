/*
 * Opens a modal editor for the version and revision of each entry in an AtributosVersaoColecao. It
 * first checks whether WPF's Window type can be loaded. If it cannot, the WinForms FormVersoes
 * dialog does the job. Otherwise it copies each entry into an AttributeVersion view model, shows
 * the WPF view owned by the main form, and then writes Version and Revision back. Write-back pairs
 * entries by index, so the view model must keep the collection's order and count.
 */
using SymeZa.Explorador.AttributeVersionEditor.Model;
using SymeZa.Explorador.AttributeVersionEditor.View;
using SymeZa.Explorador.AttributeVersionEditor.ViewModel;
using SymeZa.Explorador.FrontEnd.AtributosLinha;
using SymeZa.Globalizacao;
using SymeZa.VSA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;

namespace SymeZa.Explorador.AttributeVersionEditor
{
    public static class AttributeVersionEditorBootstrapper
    {
        public static void EditAttributeVersions(AtributosVersaoColecao attributeVersions)
        {
            // Where WPF is missing (Mono), the WinForms editor of the same job, FormVersoes, edits
            // the versions; it writes them back when it closes.
            if (Type.GetType("System.Windows.Window, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
            {
                using (FormVersoes formVersoes = new FormVersoesFactory().Fabricar(attributeVersions))
                {
                    formVersoes.ShowDialog(VSARuntime.GetRuntime().ObterInstanciaObjeto("FormularioPrincipal") as System.Windows.Forms.IWin32Window);
                }
                return;
            }
            EditAttributeVersionsInWpf(attributeVersions);
        }

        /// <summary>
        /// The JIT resolves a method's types when it compiles that method. Keeping this method out
        /// of EditAttributeVersions means the WPF assemblies are only needed once the Type.GetType
        /// check has found WPF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EditAttributeVersionsInWpf(AtributosVersaoColecao attributeVersions)
        {
            AttributeVersionEditorViewModel viewModel = CreateViewModel(attributeVersions);

            AttributeVersionEditorView attributeVersionEditorView = new AttributeVersionEditorView { DataContext = viewModel };

            // WindowInteropHelper lets a WPF window take a Win32 owner handle, so the dialog is
            // owned by the main form rather than floating on its own.
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(attributeVersionEditorView);

            object formularioPrincipal = VSARuntime.GetRuntime().ObterInstanciaObjeto("FormularioPrincipal");
            // The owner is set only when the main form object exposes a handle through this
            // interface; otherwise the dialog opens with no owner.
            IWin32Window formularioPrincipalWin32Window = formularioPrincipal as IWin32Window;
            if (formularioPrincipalWin32Window != null)
            {
                windowInteropHelper.Owner = formularioPrincipalWin32Window.Handle;
            }

            // ShowDialog blocks until the window closes. The values are then saved however the
            // window was closed.
            attributeVersionEditorView.ShowDialog();

            SaveViewModel(attributeVersions, viewModel);
        }

        private static AttributeVersionEditorViewModel CreateViewModel(AtributosVersaoColecao attributeVersions)
        {
            // Builds one AttributeVersion per entry, in collection order. Its display name comes
            // from ServicoPegaNodo's PegaName applied to the entry's Linha.
            List<AttributeVersion> viewModelAttributeVersions = attributeVersions
                                                                .Cast<AtributosVersao>()
                                                                .Select(attr => new AttributeVersion(ServicoPegaNodo.GetServicoPegaNodo().PegaName(attr.Linha))
                                                                {
                                                                    Revision = attr.Revisao,
                                                                    Version = attr.Versao
                                                                })
                                                                .ToList();

            return new AttributeVersionEditorViewModel(viewModelAttributeVersions, Translator.Instance);
        }

        private static void SaveViewModel(AtributosVersaoColecao attributeVersions, AttributeVersionEditorViewModel viewModel)
        {
            // Entry i of the view model writes back to entry i of the collection; for example,
            // view model item 2 updates attributeVersions[2]. Only Versao and Revisao are copied
            // back, and Linha is left as it was.
            for (int i = 0; i < viewModel.AttributeVersions.Count; ++i)
            {
                AtributosVersao attr = attributeVersions[i];
                AttributeVersion viewModelAttrVersion = viewModel.AttributeVersions[i];

                attr.Versao = viewModelAttrVersion.Version;
                attr.Revisao = viewModelAttrVersion.Revision;
            }
        }
    }
}
