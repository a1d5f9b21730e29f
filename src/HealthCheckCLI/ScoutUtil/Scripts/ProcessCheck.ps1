param([Parameter(Mandatory)][string]$Name)
if (Get-Process -Name $Name -ErrorAction SilentlyContinue) { exit 0 }
exit 1
