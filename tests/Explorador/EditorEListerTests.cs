using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SymeZa.Atributos;
using SymeZa.Componentes.Wizard.Default;
using SymeZa.Explorador;
using SymeZa.Explorador.FrontEnd;
using SymeZa.Explorador.FrontEnd.AtributosLinha;
using SymeZa.Explorador.Lister;
using SymeZa.Explorador.Lister.Base;
using SymeZa.Explorador.Lister.Base.Serializers;
using SymeZa.Explorador.Lister.Wizard;
using SymeZa.VSA;
using SymeZa.XML;
using Xunit;

namespace Tests.Explorador
{
    /// <summary>
    /// The entity editor (comandoEditarEntidade and the commands of its context menu), the lister
    /// (template wizard, serializer, listers) and the version editing of the reindexing, over the
    /// sample library as ExploradorTests prepares it.
    /// </summary>
    public partial class ExploradorTests
    {
        [Fact]
        public void EditarEntidadeAbreOsGruposEAEntidadeEOMenuCompilaSalvaEFecha()
        {
            Selecionar("Balcao");
            Assert.Equal(true, Executar("EditarEntidade"));
            FormEditarEntidade editor = Editor;
            string arquivo = Path.Combine(m_sistema, "Biblioteca", "Cozinhas", "Balcao.entity");
            try
            {
                Assert.Equal(new[] { "Biblioteca.group", "Cozinhas.group", "Balcao.entity" }, Titulos(editor));
                TextBox texto = Controle<TextBox>(Abas(editor).SelectedTab, "texto");
                texto.Text = texto.Text.Replace("</ENTITY>", "<FIM>");
                Menu("compilar");
                Assert.StartsWith("Balcao.entity: ", Status(editor));
                Assert.NotEqual("Balcao.entity: OK", Status(editor));

                texto.Text = texto.Text.Replace("<FIM>", "<PRICE VALUE=\"10\" /></ENTITY>");
                Menu("compilar");
                Assert.Equal("Balcao.entity: OK", Status(editor));
                Assert.Equal("Balcao.entity *", Abas(editor).SelectedTab.Text);
                Menu("salvar");
                Assert.Equal("10", new Nodo(arquivo).Filhos["PRICE"].Atributos["VALUE"].Valor);

                Menu("fecharTabAtual");
                Assert.Equal(new[] { "Biblioteca.group", "Cozinhas.group" }, Titulos(editor));
                texto = Controle<TextBox>(Abas(editor).SelectedTab, "texto");
                texto.Text = texto.Text.Replace("Cozinhas\" DIRECTORY", "Cozinha\" DIRECTORY");
            }
            finally
            {
                Responder<Form>(ClicarSim, () => editor.Close());
            }
            Assert.Equal("Cozinha", new Nodo(Path.Combine(m_sistema, "Biblioteca", "Cozinhas.group")).Atributos["NAME"].Valor);
            Assert.True(editor.IsDisposed);
        }

        [Fact]
        public void EditarNodoPassaONodoAoPrimeiroEditorQueOAceita()
        {
            Selecionar("Mesa");
            Executar("EditarEntidade");
            FormEditarEntidade editor = Editor;
            try
            {
                TabPage mesa = Abas(editor).SelectedTab;
                SelecionarNodo(mesa, "AGGREGATE");
                Menu("editarNodo");
                Assert.Equal(new[] { "Biblioteca.group", "Escritorio.group", "Mesa.entity", "Cozinhas.group", "Balcao.entity" }, Titulos(editor));

                Abas(editor).SelectedTab = mesa;
                SelecionarNodo(mesa, "REFERENCE");
                Menu("editarNodo");
                Assert.Equal("fromTo.xml", Abas(editor).SelectedTab.Text);

                TabPage cozinhas = Abas(editor).TabPages.Cast<TabPage>().Single(t => t.Text == "Cozinhas.group");
                Abas(editor).SelectedTab = cozinhas;
                Controle<TreeView>(cozinhas, "arvore").SelectedNode = Controle<TreeView>(cozinhas, "arvore").Nodes[0].Nodes
                    .Cast<TreeNode>().Single(n => n.Name == "EXPLORERITEMCOLLECTION").Nodes[1];
                Menu("editarNodo");
                Assert.Equal("Armario.entity", Abas(editor).SelectedTab.Text);

                // The drawing's DXF file, beside the entity, does not exist.
                Abas(editor).SelectedTab = mesa;
                SelecionarNodo(mesa, "MODEL3D");
                bool avisou = false;
                Responder<Form>(caixa => { avisou = true; caixa.DialogResult = DialogResult.OK; }, () => Menu("editarNodo"));
                Assert.True(avisou);

                SelecionarNodo(mesa, "DRAWING");
                Menu("editarNodo");
                Assert.Equal(7, Titulos(editor).Length);
            }
            finally
            {
                editor.Close();
            }
        }

        [Fact]
        public void EditarSemItemSelecionadoAbreOEditorVazio()
        {
            VSARuntime.GetRuntime().SetarObjetoComInstancia("ItemNavegadorExplorador", null);
            Assert.Equal(true, Executar("EditarEntidade"));
            FormEditarEntidade editor = Editor;
            try
            {
                Assert.Empty(Titulos(editor));
                Menu("editarNodo");
                Menu("salvarTodos");
                Assert.Empty(Titulos(editor));
            }
            finally
            {
                editor.Close();
            }
        }

        [Fact]
        public void AssistenteMontaOModeloQueOSerializadorGravaELe()
        {
            Template modelo = new Template();
            bool proximoSemNome = true, concluirSemPropriedade = true;
            DialogResult resultado = DialogResult.None;
            Responder<WizardContainer<Template>>(assistente =>
            {
                proximoSemNome = Controle<Button>(assistente, "btn_next").Enabled;
                Controle<TextBox>(assistente, "txt_templateName").Text = "Cozinha";
                Controle<Button>(assistente, "btn_next").PerformClick();
                Controle<CheckBox>(assistente, "chb_budgetedItems").Checked = true;
                Controle<CheckBox>(assistente, "chb_itemsWithPrice").Checked = true;
                Controle<Button>(assistente, "btn_next").PerformClick();
                Controle<Button>(assistente, "btn_next").PerformClick();
                concluirSemPropriedade = Controle<Button>(assistente, "btn_next").Enabled;
                ListView disponiveis = Controle<ListView>(assistente, "lst_availableProperties");
                disponiveis.Items.Cast<ListViewItem>().Single(i => i.Tag is ListerSimplePropertiesOptions && ((ListerSimplePropertiesOptions) i.Tag).Option == ListerSimplePropertiesOptionsEnum.ID).Selected = true;
                Controle<Button>(assistente, "btn_add").PerformClick();
                Controle<Button>(assistente, "btn_next").PerformClick();
            }, () => resultado = new WizardContainer<Template>(modelo, new VisualOptionsTemplateWizard(), new GeneralOptionsTemplateWizard(),
                new FormatOptionsTemplateWizard(), new PropertiesOptionsTemplateWizard()).ShowDialog());

            Assert.False(proximoSemNome);
            Assert.False(concluirSemPropriedade);
            Assert.Equal(DialogResult.OK, resultado);
            modelo.File = Path.Combine(m_sistema, "Cozinha." + TemplateSerializer.EXTENSION);
            new TemplateSerializer().SerializeToFile(modelo);

            Nodo lido = new Nodo(modelo.File);
            Assert.Equal("Cozinha", lido.Atributos["name"].Valor);
            Assert.Equal("CSV", lido.Atributos["formatOption"].Valor);
            Assert.False(lido.Atributos.Exists("image"));
            Assert.Equal(2, lido.Filhos["generalOptions"].Atributos.GetArray().Length);
            Assert.Equal("True", lido.Filhos["generalOptions"].Atributos["ItemsWithPrice"].Valor);
            Assert.Equal("ID", lido.Filhos["PropertiesOptions"].Filhos["Property"].Atributos["Value"].Valor);
        }

        [Fact]
        public void IconeDoModeloQueNaoCarregaVoltaAoPadrao()
        {
            Template modelo = new Template { Name = "Antigo", Image = "sumiu.png" };
            string icone = null;
            bool temImagem = false;
            Responder<WizardContainer<Template>>(assistente =>
            {
                icone = Controle<TextBox>(assistente, "txt_templateIcon").Text;
                temImagem = Controle<PictureBox>(assistente, "pcb_templateIcon").BackgroundImage != null;
                assistente.Close();
            }, () => new WizardContainer<Template>(modelo, new VisualOptionsTemplateWizard()).ShowDialog());

            Assert.Equal(SymeZa.Globalizacao.Translator.Translate("${window_templateWizard_common:wnd_text_defaultIcon}"), icone);
            Assert.True(temImagem);
        }

        [Fact]
        public void SeletoresOferecemAtributosEReferenciasEOSerializadorGravaCadaOpcao()
        {
            AtributoDefinicaoColecao definicoes = EntityAttributesGetter.GetEntityAttributes();
            EntityAttributesSelector atributos = new EntityAttributesSelector(new List<AtributoDefinicao> { definicoes["Descricao"] });
            Assert.Equal(new[] { "Calculado (Calculated)" }, Itens(atributos));
            Assert.Equal(true, definicoes["Calculated"].ValorPadrao);

            EntityReferencesSelector referencias = null;
            Responder<Form>(ClicarSim, () => referencias = new EntityReferencesSelector(new ProposedReferenceCollection()));
            Assert.Equal(new[] { "Fornecedor", "Cozinha-2024" }, Itens(referencias));

            ExtraInformationSelector extra = new ExtraInformationSelector();
            Controle<TextBox>(extra, "wnd_text_priceProvider").Text = "forn";
            Controle<TextBox>(extra, "wnd_text_priceSource").Text = "tabela";
            Assert.False(Controle<Button>(extra, "btn_ok").Enabled);
            Controle<TextBox>(extra, "wnd_text_extraInformation").Text = "prazo";
            Assert.True(Controle<Button>(extra, "btn_ok").Enabled);
            extra.DialogResult = DialogResult.OK;

            var opcoes = new List<AbstractListerPropertiesOptions> { new ListerAttributePropertiesOptions(definicoes["Calculated"]),
                new ListerReferencePropertiesOptions(new ProposedReference("Fornecedor")), extra.GetSelectedExtraInformation().Single(),
                new ListerMarginPropertiesOptions() };
            Nodo nodo = new PropertiesOptionsCollectionSerializer().Serialize(opcoes);
            Assert.Equal("<PropertiesOptions><AttributeProperty Value=\"Calculated\" /><ReferenceProperty Value=\"Fornecedor\" />"
                + "<ExtraInformationProperty PriceProviderID=\"forn\" PriceSourceID=\"tabela\" ExtraInformationID=\"prazo\" /><MarginProperty /></PropertiesOptions>",
                System.Text.RegularExpressions.Regex.Replace(nodo.SalvaStringXML(true, false), ">\\s+<", "><"));
        }

        [Fact]
        public void ListersListamOGrupoNaSaidaDoPrograma()
        {
            Saida saida = new Saida();
            GroupExpLister porGrupos = new GroupExpLister();
            porGrupos.ChildListers.Add(new OutLister());
            porGrupos.DoList(Explorador.GetItem("Cozinhas"), saida, ListerGeneralOptions.BudgetedItems);
            Assert.Equal("[Cozinhas [Balcao] [Armario] [Aereos [Aereo]]]", saida.Texto);

            saida = new Saida();
            ItemExpLister porItens = new ItemExpLister(ListerGeneralOptions.NotBudgetedItems, false);
            porItens.ChildListers.Add(new OutLister());
            porItens.DoList(((GrupoExp) Explorador.GetItem("Cozinhas")).Filhos, saida, ListerGeneralOptions.NotBudgetedItems);
            Assert.Equal("[Balcao] [Armario]", saida.Texto);

            saida = new Saida();
            porItens.UseHiddenItems = true;
            porItens.DoList(((GrupoExp) Explorador.GetItem("Cozinhas")).Filhos, saida, ListerGeneralOptions.NotBudgetedItems);
            Assert.Equal("[Balcao] [Armario] [Aereos [Aereo]]", saida.Texto);

            saida = new Saida();
            new ItemExpLister(ListerGeneralOptions.ItemsWithPrice, true).DoList(((GrupoExp) Explorador.GetItem("Cozinhas")).Filhos, saida, ListerGeneralOptions.ItemsWithPrice);
            Assert.Equal("", saida.Texto);
        }

        [Fact]
        public void VersoesEditadasAoReindexarFicamNosBancosDasLinhas()
        {
            Responder<FormVersoes>(versoes =>
            {
                TabPageLinha cozinhas = versoes.TabControlLinhas.TabPages.Cast<TabPageLinha>().Single(aba => aba.AtributosVersao.Linha == "Cozinhas");
                cozinhas.TxtVersao.Text = "3";
                cozinhas.TxtRevisao.Text = "7";
                versoes.Close();
            }, () => Explorador.Indexador.Reindexar());

            AtributosVersao versao = Explorador.Indexador.criarAtributosVersao("Cozinhas");
            Assert.Equal("3", versao.Versao);
            Assert.Equal("7", versao.Revisao);
            Assert.Equal("", Explorador.Indexador.criarAtributosVersao("Escritorio").Versao);
        }

        private static FormEditarEntidade Editor
        {
            get { return VSARuntime.GetRuntime().ObterInstanciaObjeto("FormularioEditarEntidade") as FormEditarEntidade; }
        }

        private static void Menu(string acao)
        {
            MenuContextoEditarEntidade.ContextMenuEditarEntidade.Items[acao].PerformClick();
        }

        private static TabControl Abas(FormEditarEntidade editor)
        {
            return Controle<TabControl>(editor, "abas");
        }

        private static string[] Titulos(FormEditarEntidade editor)
        {
            return Abas(editor).TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
        }

        private static string Status(FormEditarEntidade editor)
        {
            return Controle<StatusBar>(editor, "status").Panels[1].Text;
        }

        private static void SelecionarNodo(TabPage pagina, string nome)
        {
            TreeView arvore = Controle<TreeView>(pagina, "arvore");
            arvore.SelectedNode = arvore.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Name == nome);
        }

        private static T Controle<T>(Control pai, string nome) where T : Control
        {
            return pai.Controls.Find(nome, true).OfType<T>().Single();
        }

        private static string[] Itens(Form seletor)
        {
            return Controle<ListView>(seletor, "lst_attributes").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Writes each block in brackets and each value by its id.
        /// </summary>
        private class Saida : IListerOut
        {
            public string Texto = "";

            public void BeginBlock()
            {
                Texto += (Texto == "" || Texto.EndsWith("[") ? "" : " ") + "[";
            }

            public void SendData(object value)
            {
                Texto += value is ItemExplorador ? ((ItemExplorador) value).Id : value is EntradaIndexador ? ((EntradaIndexador) value).ID : value;
            }

            public void EndBlock()
            {
                Texto += "]";
            }
        }
    }
}
